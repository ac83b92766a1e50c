// Stand-in for JsonFx (JsonFx.Json.JsonReader / JsonWriter): a shim that hands the work on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
    internal static class JsonFxSettings
    {
        // JsonFx reads and writes public fields and properties, writes enums by name, and writes
        // compact text; Newtonsoft's defaults match it apart from the enums.
        public static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Formatting = Formatting.None,
            Converters = { new StringEnumConverter() },
        };
    }

    public static class JsonReader
    {
        /// <summary>
        /// Empty or null text gives default(T), as JsonFx does; anything else that is not JSON
        /// for T throws.
        /// </summary>
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.settings);
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object data)
        {
            return JsonConvert.SerializeObject(data, JsonFxSettings.settings);
        }
    }
}

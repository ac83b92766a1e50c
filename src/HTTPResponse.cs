/*
 * Parses a reply once into a Newtonsoft JToken tree and wraps its tokens so callers can walk it by
 * key. Each keyed Decode* calls Get and wraps the result, possibly null, in a new HTTPResponse.
 * The keyless reader of that wrapper then turns null or JSON null into a default. DecodeArr and
 * DecodeDic wrap children the same way, so chained reads on absent data give defaults instead of
 * exceptions. Decode<T> maps a whole token onto a class through one shared serializer.
 */
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

/// <summary>
/// One JSON value of a game HTTP server's reply: the whole reply, or an element of it handed out
/// by DecodeArr and DecodeDic. Decode* with a key reads that field of an object, without a key
/// the value itself; a missing or null field reads as 0, false or null.
/// </summary>
public class HTTPResponse
{
    /// <summary>
    /// One serializer serves all instances; it is built with SetterResolver so Decode&lt;T&gt; can
    /// fill properties with non-public setters.
    /// </summary>
    private static readonly JsonSerializer _serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new SetterResolver() });

    private JToken _token;

    public HTTPResponse(JToken token)
    {
        _token = token;
    }

    public static HTTPResponse Parse(string json)
    {
        return new HTTPResponse(JToken.Parse(json));
    }

    /// <summary>
    /// Null stands for three cases alike: the token is not an object, the key is absent, or its
    /// value is JSON null.
    /// </summary>
    private JToken Get(string key)
    {
        JObject obj = _token as JObject;
        if (obj == null)
        {
            return null;
        }

        JToken value;
        if (obj.TryGetValue(key, out value) == false || value.Type == JTokenType.Null)
        {
            return null;
        }

        return value;
    }

    public bool IsEmpty(string key)
    {
        JToken value = Get(key);
        // A field holding an empty string also counts as empty; 0, false or an empty array do not.
        return value == null || (value.Type == JTokenType.String && (string)value == string.Empty);
    }

    public T Decode<T>()
    {
        return _token.ToObject<T>(_serializer);
    }

    public string DecodeStr()
    {
        return IsNull(_token) ? null : (string)_token;
    }

    public string DecodeStr(string key)
    {
        return new HTTPResponse(Get(key)).DecodeStr();
    }

    public int DecodeInt()
    {
        return IsNull(_token) ? 0 : (int)_token;
    }

    public int DecodeInt(string key)
    {
        return new HTTPResponse(Get(key)).DecodeInt();
    }

    public long DecodeInt64()
    {
        return IsNull(_token) ? 0L : (long)_token;
    }

    public ulong DecodeUInt64()
    {
        return IsNull(_token) ? 0UL : (ulong)_token;
    }

    public ulong DecodeUInt64(string key)
    {
        return new HTTPResponse(Get(key)).DecodeUInt64();
    }

    public float DecodeFloat(string key)
    {
        JToken value = Get(key);
        // Unlike the other keyed readers, this one casts the field directly; an absent or null
        // field gives 0.
        return value == null ? 0f : (float)value;
    }

    public bool DecodeBool()
    {
        return IsNull(_token) ? false : (bool)_token;
    }

    public bool DecodeBool(string key)
    {
        return new HTTPResponse(Get(key)).DecodeBool();
    }

    public HTTPResponse[] DecodeArr()
    {
        JArray array = _token as JArray;
        if (array == null)
        {
            return null;
        }

        // Every element is wrapped, even a JSON null, so the array length matches the reply and
        // reading such an element gives its default.
        HTTPResponse[] result = new HTTPResponse[array.Count];
        for (int i = 0; i < array.Count; ++i)
        {
            result[i] = new HTTPResponse(array[i]);
        }

        return result;
    }

    public HTTPResponse[] DecodeArr(string key)
    {
        return new HTTPResponse(Get(key)).DecodeArr();
    }

    public Dictionary<string, HTTPResponse> DecodeDic()
    {
        JObject obj = _token as JObject;
        if (obj == null)
        {
            return null;
        }

        Dictionary<string, HTTPResponse> result = new Dictionary<string, HTTPResponse>();
        foreach (KeyValuePair<string, JToken> field in obj)
        {
            // JObject keys are unique, so Add never meets a duplicate.
            result.Add(field.Key, new HTTPResponse(field.Value));
        }

        return result;
    }

    public Dictionary<string, HTTPResponse> DecodeDic(string key)
    {
        return new HTTPResponse(Get(key)).DecodeDic();
    }

    private static bool IsNull(JToken token)
    {
        return token == null || token.Type == JTokenType.Null;
    }

    /// <summary>
    /// Lets Decode fill properties whose setter is protected or private, as the game's data classes
    /// declare them.
    /// </summary>
    private class SetterResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            PropertyInfo propertyInfo = member as PropertyInfo;
            // GetSetMethod(true) also returns private and protected setters; properties with no
            // setter at all stay as the base resolver made them.
            if (propertyInfo != null && propertyInfo.GetSetMethod(true) != null)
            {
                property.Writable = true;
            }

            return property;
        }
    }
}

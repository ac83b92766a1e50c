// Stand-in for the Unity engine (UnityEngine.JsonUtility, ColorUtility, Hash128, LayerMask, Input, AndroidJavaObject/AndroidJavaClass): small helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Unity also writes private fields marked SerializeField and skips nested types that lack
        /// Serializable; these options write only public fields, of any nested type.
        /// </summary>
        private static readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                // Like Unity: public fields only, no properties.
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind == JsonTypeInfoKind.Object)
                        {
                            foreach (JsonPropertyInfo p in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToList())
                            {
                                info.Properties.Remove(p);
                            }
                        }
                    },
                },
            },
        };

        public static string ToJson(object obj) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), _options);
    }

    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> _names = new Dictionary<string, string>
        {
            ["black"] = "000000", ["white"] = "FFFFFF", ["red"] = "FF0000", ["lime"] = "00FF00", ["green"] = "008000",
            ["blue"] = "0000FF", ["yellow"] = "FFFF00", ["cyan"] = "00FFFF", ["aqua"] = "00FFFF", ["magenta"] = "FF00FF",
            ["fuchsia"] = "FF00FF", ["grey"] = "808080", ["gray"] = "808080", ["silver"] = "C0C0C0", ["orange"] = "FFA500",
            ["purple"] = "800080", ["navy"] = "000080", ["teal"] = "008080", ["maroon"] = "800000", ["olive"] = "808000",
            ["brown"] = "A52A2A",
        };

        /// <summary>Parses #RGB, #RGBA, #RRGGBB, #RRGGBBAA or a colour name.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString))
            {
                return false;
            }
            string hex;
            if (htmlString[0] == '#')
            {
                hex = htmlString.Substring(1);
            }
            else if (!_names.TryGetValue(htmlString.ToLowerInvariant(), out hex))
            {
                return false;
            }
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }
            if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return false;
            }
            if (hex.Length == 6)
            {
                v = (v << 8) | 0xFF;
            }
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }

    public struct Hash128
    {
        private readonly uint _u0;
        private readonly uint _u1;
        private readonly uint _u2;
        private readonly uint _u3;

        public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
        {
            _u0 = u32_0;
            _u1 = u32_1;
            _u2 = u32_2;
            _u3 = u32_3;
        }

        /// <summary>32 hex digits, the bytes of the four words in little-endian order.</summary>
        public override string ToString() =>
            string.Concat(new[] { _u0, _u1, _u2, _u3 }.SelectMany(BitConverter.GetBytes).Select(b => b.ToString("x2")));
    }

    public struct LayerMask
    {
        /// <summary>
        /// Unity also has built-in layers TransparentFX, Ignore Raycast and Water at 1, 2 and 4;
        /// this table gives -1 for them.
        /// </summary>
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            ["Default"] = 0, ["UI"] = 5,
        };

        public int value;

        /// <summary>Default and UI only; the game's own layer names are project settings not held here (-1).</summary>
        public static int NameToLayer(string layerName) => layerName != null && _layers.TryGetValue(layerName, out int i) ? i : -1;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Input
    {
        /// <summary>Pointer position in pixels; no pointer here, the host may set it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>No mouse, touch or keyboard here: nothing is ever pressed.</summary>
        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetMouseButtonUp(int button) => false;

        public static bool GetKeyDown(KeyCode key) => false;
    }

    /// <summary>The system clipboard; kept in memory here.</summary>
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    /// <summary>
    /// Only None and Escape are declared, with Unity's values; Unity's KeyCode also covers the full
    /// keyboard, mouse and joystick set.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    /// <summary>There is no Android runtime here: calls do nothing and return default values.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args) => default;

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args) => default;

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

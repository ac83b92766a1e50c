// Stand-in for the Unity engine (UnityEngine.Resources and the asset types TextAsset, Texture, Texture2D, Sprite, AudioClip, AnimationClip, Material): files beside the assembly, and the prefabs a host supplies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Reads AppContext.BaseDirectory/Resources/&lt;path&gt;.&lt;any extension&gt;. A missing TextAsset is null (as Unity);
    /// missing art comes back as a blank placeholder of the asked type, named after the path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        /// <summary>
        /// Assets the host supplies by path (host-facing, not Unity API): prefabs are host data, so a
        /// host that has one puts it here, and Load hands it out before looking for a file.
        /// </summary>
        public static readonly Dictionary<string, Object> hostAssets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (hostAssets.TryGetValue(path, out Object hostAsset) && hostAsset && type.IsInstanceOfType(hostAsset))
            {
                return hostAsset;
            }
            if (_loaded.TryGetValue((path, type), out Object cached) && cached)
            {
                return cached;
            }
            string file = FindFile(path);
            Object asset;
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null && IsText(file)))
            {
                asset = file == null ? null : new TextAsset(File.ReadAllBytes(file));
            }
            else
            {
                asset = Placeholder(type);
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                _loaded[(path, type)] = asset;
            }
            return asset;
        }

        private static bool IsText(string file) =>
            new[] { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml", ".fnt" }.Contains(Path.GetExtension(file).ToLowerInvariant());

        private static string FindFile(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            return Directory.GetFiles(dir)
                .Where(f => Path.GetFileNameWithoutExtension(f) == name && Path.GetExtension(f) != ".meta")
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }

        private static Object Placeholder(Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return new GameObject("", false);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject template = new GameObject("", false);
                return template.GetComponent(type) ?? template.AddComponent(type);
            }
            return type.IsAbstract ? null : (Object)Activator.CreateInstance(type, true);
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        /// <summary>The file's UTF-8 text without a byte-order mark.</summary>
        public string text
        {
            get
            {
                int start = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, start, _bytes.Length - start);
            }
        }

        public byte[] bytes => _bytes;

        public override string ToString() => text;
    }

    /// <summary>A blank texture: only its size is kept.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal Texture2D()
        {
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }

    public class AudioClip : Object
    {
        public float length => 0f;
    }

    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class Material : Object
    {
        public Material(Material source)
        {
            if (source != null)
            {
                color = source.color;
                mainTexture = source.mainTexture;
                name = source.name;
                _colors = new System.Collections.Generic.Dictionary<string, Color>(source._colors);
            }
        }

        internal Material()
        {
        }

        private System.Collections.Generic.Dictionary<string, Color> _colors = new System.Collections.Generic.Dictionary<string, Color>();

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        /// <summary>A named colour of the shader, kept with the material (nothing is drawn).</summary>
        public void SetColor(string name, Color value) => _colors[name] = value;
    }
}

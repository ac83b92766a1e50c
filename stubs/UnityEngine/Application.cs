// Stand-in for the Unity engine (UnityEngine.Application, SystemInfo, PlayerPrefs, Handheld and their enums): an Android player's values on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        TizenPlayer = 23,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class Application
    {
        private static string _persistentDataPath;

        /// <summary>PERSISTENT_DATA_PATH if set, else ~/.local/share/cardbattle (created on first use).</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(path))
                    {
                        path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "cardbattle");
                    }
                    Directory.CreateDirectory(path);
                    _persistentDataPath = path;
                }
                return _persistentDataPath;
            }
        }

        /// <summary>The game is a phone game and its users run it on Android, so the stand-in plays an Android player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        /// <summary>The bundle version; the host may set it.</summary>
        public static string version { get; set; } = "1.0.0";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// The reachability is fixed at a local network here, whereas Unity reports the device's
        /// current connection, including NotReachable when it is offline.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// This is always true here. In Unity it is false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying => true;

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    case "vi": return SystemLanguage.Vietnamese;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "zh":
                        return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") || c.Name.EndsWith("MO")
                            ? SystemLanguage.ChineseTraditional
                            : SystemLanguage.ChineseSimplified;
                    // Only the languages listed above are told apart. Any other UI culture comes
                    // out as English, whereas Unity reports many more languages.
                    default: return SystemLanguage.English;
                }
            }
        }

        /// <summary>Ends PlayerLoop.Run.</summary>
        public static void Quit() => PlayerLoop.quitRequested = true;

        /// <summary>There is no browser here: the URL is logged.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name is returned where Unity gives the device model. The identifier below is
        /// one fixed string on every machine, unlike Unity's per-device value.
        /// </summary>
        public static string deviceModel => Environment.MachineName;
        public static string operatingSystem => Environment.OSVersion.VersionString;
        public static string deviceUniqueIdentifier => "n/a";
    }

    public static class Handheld
    {
        /// <summary>No vibration motor here.</summary>
        public static void Vibrate()
        {
        }
    }

    /// <summary>Key-value preferences kept as JSON in persistentDataPath/playerprefs.json; each key holds one type.</summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store _store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        private static Store Values
        {
            get
            {
                if (_store == null)
                {
                    Reload();
                }
                return _store;
            }
        }

        /// <summary>Stand-in only: re-reads the file (tests use it to check values survive a restart).</summary>
        public static void Reload()
        {
            _store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.ints.TryGetValue(key, out int v) ? v : defaultValue;

        public static float GetFloat(string key, float defaultValue = 0f) => Values.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.strings.TryGetValue(key, out string v) ? v : defaultValue;

        /// <summary>
        /// Each setter writes the whole file at once, whereas Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Remove(key);
            Values.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            Remove(key);
            Values.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Values.strings[key] = value ?? "";
            Save();
        }

        public static bool HasKey(string key) => Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            _store = new Store();
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        private static bool Remove(string key) => Values.ints.Remove(key) | Values.floats.Remove(key) | Values.strings.Remove(key);
    }
}

/*
 * Loads the build's settings once, in the constructor, from a JSON text asset under Resources and
 * keeps them in one ConfigData object that the flag methods and URL properties read. ReadConfig
 * sets a field only when its property is present in the file, so absent ones keep the defaults:
 * DEMO, no hosts and port 0. The four URL properties are rebuilt on every read from devMode, the
 * host for that mode and the server's port, so a change made through configData shows up on the
 * next read.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The build's settings, read once from the settings file shipped under Resources
/// (config/PJConfig): build flags, the IAP module, the chosen server set (devMode) and the server
/// addresses. The login, game and billing servers and the file server (the maintenance schedule,
/// the version under review) share a host per server set and have a port each; MANUAL uses the
/// typed manualIP with the same ports. ONLINE is the live server set.
/// </summary>
public class PJConfigHandler : GSingleton<PJConfigHandler>
{
    public enum DEV_MODE
    {
        DEMO,
        QA,
        MANUAL,
        ONLINE,
    }

    public enum IAPModule
    {
        UnityIAP,
        OneStoreIAP,
    }

    public class ConfigData
    {
        /// <summary>
        /// Stored as an int, so GetServerURL casts it back to the enum. An int that names no
        /// DEV_MODE finds no host and yields an empty URL.
        /// </summary>
        public int devMode = (int)DEV_MODE.DEMO;
        /// <summary>
        /// ReadConfig never sets this. For MANUAL it has to be set through configData before any
        /// URL is read, otherwise every URL comes back empty.
        /// </summary>
        public string manualIP = string.Empty;
        /// <summary>
        /// Battle step override in ticks; 0 keeps the battle's own step.
        /// </summary>
        public long asyncTime = 0;

        public bool debug = false;
        public bool liveDebug = false;
        public bool reporter = false;
        public bool cheat = false;
        public bool iapModuleOn = false;
        public IAPModule iapModule = IAPModule.UnityIAP;
        /// <summary>
        /// Keys are the mode names from the file's serverHost object. A MANUAL entry here is never
        /// used, because that mode takes manualIP instead.
        /// </summary>
        public Dictionary<DEV_MODE, string> serverHost = new Dictionary<DEV_MODE, string>();
        public int loginServerPort = 0;
        public int gameServerPort = 0;
        public int billingServerPort = 0;
        public int fileServerPort = 0;
    }

    private const string CONFIG_PATH = "config/PJConfig";

    private ConfigData _configData = new ConfigData();
    public ConfigData configData { get { return _configData; } }

    public string loginServerURL { get { return GetServerURL(_configData.loginServerPort); } }
    public string gameServerURL { get { return GetServerURL(_configData.gameServerPort); } }
    public string billingServerURL { get { return GetServerURL(_configData.billingServerPort); } }
    public string fileServerURL { get { return GetServerURL(_configData.fileServerPort); } }

    public PJConfigHandler()
    {
        // A missing asset only logs and leaves every default in place, so each URL read afterwards
        // is empty and logs an error. Exceptions from ReadConfig are not caught and propagate out
        // of the constructor.
        TextAsset configFile = Resources.Load<TextAsset>(CONFIG_PATH);
        if (configFile == null)
        {
            QUADABEX.Debug.LogError("[PJConfigHandler] No settings file. path= " + CONFIG_PATH);
            return;
        }

        ReadConfig(configFile.text);
    }

    #region Build Flags
    public bool IsDebug()
    {
        return _configData.debug;
    }

    public bool IsLive()
    {
        return _configData.devMode == (int)DEV_MODE.ONLINE;
    }

    public bool IsLiveDebug()
    {
        return _configData.liveDebug;
    }

    public bool IsReporterOn()
    {
        return _configData.reporter;
    }

    public bool IsCheatOn()
    {
        return _configData.cheat;
    }

    public bool IsIAPModuleOn()
    {
        return _configData.iapModuleOn;
    }

    public IAPModule GetCurrentIAPModule()
    {
        return _configData.iapModule;
    }
    #endregion

    #region Server Address
    /// <summary>
    /// The addresses follow devMode when they are read; this logs the set now in use.
    /// </summary>
    public void ServerAddressResetting()
    {
        QUADABEX.Debug.Log("[PJConfigHandler] ServerAddressResetting, devMode= " + (DEV_MODE)_configData.devMode
                           + " login= " + loginServerURL + " game= " + gameServerURL + " billing= " + billingServerURL);
    }

    private string GetServerURL(int port)
    {
        string host = null;
        if (_configData.devMode == (int)DEV_MODE.MANUAL)
        {
            host = _configData.manualIP;
        }
        else
        {
            _configData.serverHost.TryGetValue((DEV_MODE)_configData.devMode, out host);
        }

        if (string.IsNullOrEmpty(host))
        {
            QUADABEX.Debug.LogError("[PJConfigHandler] GetServerURL, no host. devMode= " + (DEV_MODE)_configData.devMode);
            // Callers get an empty string, not null, when no host is known.
            return string.Empty;
        }

        return "http://" + host + ":" + port + "/";
    }
    #endregion

    private void ReadConfig(string text)
    {
        // The JsonDocument is disposed at the end of this block, which is why every value is
        // copied out as a primitive or string inside it.
        using (JsonDocument document = JsonDocument.Parse(text))
        {
            JsonElement root = document.RootElement;
            JsonElement element;

            // An absent flag becomes false, even if it was set before. A present value that is not
            // a JSON true or false makes GetBoolean throw.
            _configData.debug = root.TryGetProperty("debug", out element) && element.GetBoolean();
            _configData.liveDebug = root.TryGetProperty("liveDebug", out element) && element.GetBoolean();
            _configData.reporter = root.TryGetProperty("reporter", out element) && element.GetBoolean();
            _configData.cheat = root.TryGetProperty("cheat", out element) && element.GetBoolean();
            _configData.iapModuleOn = root.TryGetProperty("iapModuleOn", out element) && element.GetBoolean();

            if (root.TryGetProperty("iapModule", out element))
            {
                // Enum.Parse matches names case-sensitively and throws on an unknown name, so a
                // misspelt module or mode stops loading at this point.
                _configData.iapModule = (IAPModule)Enum.Parse(typeof(IAPModule), element.GetString());
            }

            if (root.TryGetProperty("devMode", out element))
            {
                _configData.devMode = (int)(DEV_MODE)Enum.Parse(typeof(DEV_MODE), element.GetString());
            }

            if (root.TryGetProperty("serverHost", out element))
            {
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    // A repeated mode name overwrites the earlier host, and a value that is not a
                    // JSON string makes GetString throw.
                    _configData.serverHost[(DEV_MODE)Enum.Parse(typeof(DEV_MODE), property.Name)] = property.Value.GetString();
                }
            }

            if (root.TryGetProperty("loginServerPort", out element))
            {
                // GetInt32 throws unless the value is a JSON number that fits in an int.
                _configData.loginServerPort = element.GetInt32();
            }

            if (root.TryGetProperty("gameServerPort", out element))
            {
                _configData.gameServerPort = element.GetInt32();
            }

            if (root.TryGetProperty("billingServerPort", out element))
            {
                _configData.billingServerPort = element.GetInt32();
            }

            if (root.TryGetProperty("fileServerPort", out element))
            {
                _configData.fileServerPort = element.GetInt32();
            }
        }
    }
}

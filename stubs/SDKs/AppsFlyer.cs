// Stand-in for the AppsFlyer attribution plug-in (global AppsFlyer class): records its key and app ID and sends nothing.
public static class AppsFlyer
{
    private static string _appsFlyerKey;
    private static string _appID;

    public static string appsFlyerKey
    {
        get { return _appsFlyerKey; }
    }

    public static string appID
    {
        get { return _appID; }
    }

    public static void setAppsFlyerKey(string key)
    {
        _appsFlyerKey = key;
    }

    public static void setAppID(string appID)
    {
        _appID = appID;
    }

    public static void init(string devKey, string callbackObjectName)
    {
        _appsFlyerKey = devKey;
        UnityEngine.Debug.Log("[AppsFlyer] init, app " + _appID + "; nothing is sent from this machine.");
    }
}

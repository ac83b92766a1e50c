// Stand-in for the iOS Game Center identity-signature native plug-in (GameCenterSignature): there is no Game Center here, so generating a signature always fails.
using System;

public static class GameCenterSignature
{
    public delegate void OnSucceeded(string publicKeyUrl, ulong timestamp, string signature, string salt, string playerID, string alias, string bundleID);

    public delegate void OnFailed(string reason);

    public static void Generate(OnSucceeded onSucceeded, OnFailed onFailed)
    {
        if (onFailed != null)
        {
            onFailed("Game Center is not available.");
        }
    }
}

using UnityEngine;

/// <summary>
/// Calls into the device: the clipboard.
/// </summary>
public static class PlatformBridge
{
    public static void CopyToClipboard(string text)
    {
        GUIUtility.systemCopyBuffer = text;
    }
}

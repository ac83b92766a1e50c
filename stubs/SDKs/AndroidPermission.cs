// Stand-in for the Android runtime-permission plug-in (BeldevikAndroidPermissionChecker, AndroidPermission): there is no Android here, so nothing needs granting and no prompt is shown.
using System;
using UnityEngine;

public static class AndroidPermission
{
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
}

public class BeldevikAndroidPermissionChecker : MonoBehaviour
{
    private Action _allowAction;

    public void Initialize()
    {
    }

    /// <summary>
    /// Nothing is ever denied here, so only the allow action is kept.
    /// </summary>
    public void SetAction(Action allowAction, Action denyAction, Action denyAndNeverAskAgainAction)
    {
        _allowAction = allowAction;
    }

    /// <summary>
    /// True: off Android there is no runtime permission to hold back.
    /// </summary>
    public bool IsPermitted(string permission)
    {
        return true;
    }

    /// <summary>
    /// Shows no prompt and reports the permission as allowed at once.
    /// </summary>
    public void RequestPermission(string permission)
    {
        if (_allowAction != null)
        {
            _allowAction();
        }
    }
}

// Stand-in for the NGUI kit (NGUITools): sound volume, child clean-up, layer helpers.
using UnityEngine;

/// <summary>Helpers of the NGUI kit.</summary>
public static class NGUITools
{
    private static float _soundVolume = 1f;

    /// <summary>Volume of UI sounds, 0..1.</summary>
    public static float soundVolume
    {
        get { return _soundVolume; }
        set { _soundVolume = Mathf.Clamp01(value); }
    }

    /// <summary>Detaches and destroys every child of t.</summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>The camera (a UI camera first) on the given layer, or null.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        Camera found = null;
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
        {
            if (camera.gameObject.layer != layer)
            {
                continue;
            }
            if (camera.GetComponent<UICamera>() != null)
            {
                return camera;
            }
            if (found == null)
            {
                found = camera;
            }
        }
        return found;
    }

    /// <summary>Puts every object under t (not t itself) on the layer.</summary>
    public static void SetChildLayer(Transform t, int layer)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            child.gameObject.layer = layer;
            SetChildLayer(child, layer);
        }
    }
}

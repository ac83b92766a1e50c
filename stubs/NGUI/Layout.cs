// Stand-in for the NGUI kit (UIRoot, UIPanel, UIAnchor, UICamera, UIFollowTarget, UIGrid, UIScrollView, SpringPanel): layout state, grid placement and panel springs.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Top of a UI: its virtual screen size, against which screen pixels are scaled.</summary>
public class UIRoot : MonoBehaviour
{
    /// <summary>The enabled roots.</summary>
    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight => manualHeight;

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment => Screen.height > 0 ? (float)activeHeight / Screen.height : 1f;

    /// <summary>pixelSizeAdjustment of the root above go, or 1 when there is none.</summary>
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = go.GetComponentInParent<UIRoot>();
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    private void OnEnable()
    {
        list.Add(this);
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}

/// <summary>
/// A group of widgets drawn together, with its own alpha and draw order, clipped to
/// baseClipRegion (centre x, y and size z, w in the panel's space) moved by clipOffset.
/// </summary>
public class UIPanel : UIRect
{
    private float _alpha = 1f;
    private int _depth;
    private Vector2 _clipOffset;
    private Vector4 _baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    private Vector2 _clipSoftness = new Vector2(4f, 4f);

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return _depth; }
        set { _depth = value; }
    }

    public Vector2 clipOffset
    {
        get { return _clipOffset; }
        set { _clipOffset = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return _baseClipRegion; }
        set { _baseClipRegion = value; }
    }

    public Vector2 clipSoftness
    {
        get { return _clipSoftness; }
        set { _clipSoftness = value; }
    }

    public Vector2 GetViewSize()
    {
        return new Vector2(_baseClipRegion.z, _baseClipRegion.w);
    }

    /// <summary>
    /// The move that brings content spanning min..max inside the clip area (less the soft
    /// edges). Content larger than the area only has to cover it.
    /// </summary>
    public Vector3 CalculateConstrainOffset(Vector3 min, Vector3 max)
    {
        float centreX = _baseClipRegion.x + _clipOffset.x;
        float centreY = _baseClipRegion.y + _clipOffset.y;
        float halfX = _baseClipRegion.z * 0.5f - _clipSoftness.x;
        float halfY = _baseClipRegion.w * 0.5f - _clipSoftness.y;
        return new Vector3(
            ConstrainAxis(min.x, max.x, centreX - halfX, centreX + halfX),
            ConstrainAxis(min.y, max.y, centreY - halfY, centreY + halfY),
            0f);
    }

    private static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
    {
        float overflow = (max - min) - (areaMax - areaMin);
        if (overflow > 0f)
        {
            areaMin -= overflow;
            areaMax += overflow;
        }
        float offset = 0f;
        if (min < areaMin)
        {
            offset += areaMin - min;
        }
        if (max > areaMax)
        {
            offset -= max - areaMax;
        }
        return offset;
    }
}

/// <summary>Keeps its object at a side or corner of the screen.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center,
    }

    public Side side = Side.Center;
}

/// <summary>The camera that draws and takes input for a UI.</summary>
public class UICamera : MonoBehaviour
{
    private static readonly List<UICamera> _list = new List<UICamera>();
    private static Camera _currentCamera;

    /// <summary>The camera of the first enabled UICamera.</summary>
    public static Camera mainCamera => _list.Count > 0 ? _list[0].GetComponent<Camera>() : null;

    /// <summary>The camera of the current input event; mainCamera outside of one.</summary>
    public static Camera currentCamera
    {
        get { return _currentCamera != null ? _currentCamera : mainCamera; }
        set { _currentCamera = value; }
    }

    private void OnEnable()
    {
        _list.Add(this);
    }

    private void OnDisable()
    {
        _list.Remove(this);
    }
}

/// <summary>Keeps a UI element over a transform of the game world.</summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
}

/// <summary>Lays out its active children in cells, row by row (or column by column).</summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 means one line.</summary>
    public int maxPerLine;

    /// <summary>The active children in order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        return children;
    }

    public Transform GetChild(int index)
    {
        List<Transform> children = GetChildList();
        return index < children.Count ? children[index] : null;
    }

    /// <summary>Places child n at cell (x, y): x across by cellWidth, y down by cellHeight.</summary>
    public void Reposition()
    {
        int x = 0;
        int y = 0;
        foreach (Transform child in GetChildList())
        {
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}

/// <summary>A panel whose content is dragged around; bounds are those of the widgets under it.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    private UIPanel _panel;
    private bool _hasStart;
    private Vector3 _startPosition;
    private Vector2 _startClipOffset;

    public Vector3 currentMomentum = Vector3.zero;
    public OnDragNotification onDragFinished;

    public UIPanel panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetComponent<UIPanel>();
            }
            return _panel;
        }
    }

    /// <summary>Box around the widgets under the view (widths and heights around their positions), in the view's space.</summary>
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
            {
                Vector3 centre = transform.InverseTransformPoint(widget.transform.position);
                Vector3 half = new Vector3(widget.width * 0.5f, widget.height * 0.5f, 0f);
                min = any ? Vector3.Min(min, centre - half) : centre - half;
                max = any ? Vector3.Max(max, centre + half) : centre + half;
                any = true;
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public bool shouldMoveHorizontally => panel != null && bounds.size.x > panel.GetViewSize().x;

    public bool shouldMoveVertically => panel != null && bounds.size.y > panel.GetViewSize().y;

    private void Awake()
    {
        KeepStart();
    }

    /// <summary>Back to where the view was when it woke: no drag, no momentum.</summary>
    public void ResetPosition()
    {
        KeepStart();
        currentMomentum = Vector3.zero;
        transform.localPosition = _startPosition;
        if (panel != null)
        {
            panel.clipOffset = _startClipOffset;
        }
    }

    private void KeepStart()
    {
        if (_hasStart)
        {
            return;
        }
        _hasStart = true;
        _startPosition = transform.localPosition;
        _startClipOffset = panel != null ? panel.clipOffset : Vector2.zero;
    }
}

/// <summary>
/// Springs the panel on its object to target (a local position), faster with a larger strength,
/// moving its clip region the other way so the view keeps its place; disables itself on arrival.
/// </summary>
public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    private void Update()
    {
        Vector3 before = transform.localPosition;
        float step = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
        Vector3 after = before + (target - before) * step;
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
        }
        transform.localPosition = after;

        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 moved = after - before;
            panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
        }
    }
}

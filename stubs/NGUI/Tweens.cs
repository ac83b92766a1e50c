// Stand-in for the NGUI kit (UITweener, TweenAlpha, TweenColor, TweenPosition, TweenRotation, TweenScale, UIPlayTween): tweens move their value over the frames of the player loop and run onFinished at the end.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from "from" to "to" over duration seconds after delay seconds, one step per
/// Update by Time.deltaTime (linear). Forward play ends at "to", reverse play at "from"; a Once
/// tween then disables itself and runs onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    /// <summary>The tween whose onFinished is running.</summary>
    public static UITweener current;

    private bool _started;
    private float _delayLeft;
    private float _factor;
    private float _direction = 1f;

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private void Update()
    {
        float delta = Time.deltaTime;
        if (!_started)
        {
            // The first frame only starts the clock, as NGUI does.
            _started = true;
            _delayLeft = delay;
            delta = 0f;
        }
        if (_delayLeft > 0f)
        {
            _delayLeft -= delta;
            if (_delayLeft > 0f)
            {
                return;
            }
            delta = -_delayLeft;
            _delayLeft = 0f;
        }

        float perSecond = duration > 0f ? 1f / duration : 1000f;
        _factor += perSecond * delta * _direction;

        if (style == Style.Loop)
        {
            if (_factor > 1f)
            {
                _factor -= Mathf.Floor(_factor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (_factor > 1f)
            {
                _factor = 1f - (_factor - Mathf.Floor(_factor));
                _direction = -_direction;
            }
            else if (_factor < 0f)
            {
                _factor = -_factor;
                _factor -= Mathf.Floor(_factor);
                _direction = -_direction;
            }
        }

        if (style == Style.Once && (duration == 0f || _factor > 1f || _factor < 0f))
        {
            _factor = Mathf.Clamp01(_factor);
            Sample(_factor);
            enabled = false;
            if (current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onFinished);
                }
                finally
                {
                    current = null;
                }
            }
        }
        else
        {
            Sample(_factor);
        }
    }

    /// <summary>Sets the value for a factor 0 (from) .. 1 (to).</summary>
    protected void Sample(float factor)
    {
        OnUpdate(Mathf.Clamp01(factor));
    }

    protected abstract void OnUpdate(float factor);

    public void Play(bool forward)
    {
        _direction = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Back to the start of the current direction: "from" forward, "to" in reverse; the delay counts again.</summary>
    public void ResetToBeginning()
    {
        _started = false;
        _factor = _direction < 0f ? 1f : 0f;
        Sample(_factor);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    public void AddOnFinished(EventDelegate del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>The tween of type T on go (added if missing), set to play once forward from its start.</summary>
    public static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            foreach (T other in go.GetComponents<T>())
            {
                if (other.tweenGroup == 0)
                {
                    comp = other;
                    break;
                }
            }
        }
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp._started = false;
        comp._factor = 0f;
        comp._direction = 1f;
        comp.duration = duration;
        comp.delay = delay;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }
}

/// <summary>Tweens the alpha of the UIRect (widget or panel) on its object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get
        {
            UIRect rect = GetComponent<UIRect>();
            return rect != null ? rect.alpha : 1f;
        }
        set
        {
            UIRect rect = GetComponent<UIRect>();
            if (rect != null)
            {
                rect.alpha = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay = 0f)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration, delay);
        comp.from = comp.value;
        comp.to = alpha;
        if (duration <= 0f)
        {
            comp.Sample(1f);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Tweens the colour of the widget on its object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    public Color value
    {
        get
        {
            UIWidget widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : Color.white;
        }
        set
        {
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.color = value;
            }
        }
    }

    protected override void OnUpdate(float factor)
    {
        value = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        if (duration <= 0f)
        {
            comp.Sample(1f);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Tweens the local position of its object.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

/// <summary>Tweens the local rotation of its object between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * factor);
    }
}

/// <summary>Tweens the local scale of its object.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.transform.localScale;
        comp.to = scale;
        if (duration <= 0f)
        {
            comp.Sample(1f);
            comp.enabled = false;
        }
        return comp;
    }
}

/// <summary>Plays every tween on its object in one direction.</summary>
public class UIPlayTween : MonoBehaviour
{
    public void Play(bool forward)
    {
        foreach (UITweener tween in GetComponents<UITweener>())
        {
            tween.Play(forward);
        }
    }
}

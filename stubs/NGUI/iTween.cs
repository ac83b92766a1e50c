// Stand-in for iTween (iTween, iTween.EaseType): moves, scales, rotates, punches, shakes and values reach their target over "time" seconds on the player loop, then "oncomplete" is called by name.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// One running tween, a component on the object it moves. Arguments come in a Hash, keys in any
/// letter case: time (default 1), delay, easetype (default easeOutExpo), islocal (default false;
/// scale is always local), position/scale/rotation or x/y/z, amount (punch, shake), from/to
/// (ValueTo), oncomplete/oncompletetarget/oncompleteparams and onupdate/onupdatetarget.
/// A tween that starts stops any running tween of the same kind on its object.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only nine of iTween's ease types exist here, and they are numbered in another order than
    /// iTween's. A name that is missing, such as spring or easeInQuad, makes Enum.Parse throw when
    /// a tween is launched.
    /// </summary>
    public enum EaseType
    {
        easeOutQuad,
        easeInCubic,
        easeInOutCubic,
        easeInSine,
        easeOutSine,
        easeOutExpo,
        linear,
        easeInBack,
        easeOutBack,
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate,
        Value,
        PunchScale,
        ShakePosition,
        ShakeRotation,
    }

    private Kind _kind;
    private Hashtable _args;
    private float _time = 1f;
    private float _delay;
    private EaseType _easeType = EaseType.easeOutExpo;
    private bool _isLocal;
    private float _elapsed;
    private bool _running;
    private bool _done;
    private Vector3 _start;
    private Vector3 _end;
    private float _from;
    private float _to;

    #region Public
    public static Hashtable Hash(params object[] args)
    {
        // An odd number of arguments throws here, whereas iTween logs an error and returns null.
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key and value pairs");
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.PunchScale);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.PunchScale);
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Hash("amount", amount, "time", time), Kind.ShakePosition);
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ShakeRotation);
    }

    /// <summary>Stops every tween on target where it stands, without calling oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Kill();
        }
    }
    #endregion

    private static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        Hashtable lower = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            lower[entry.Key.ToString().ToLowerInvariant()] = entry.Value;
        }
        // Only the keys read below and in TakeStart, Apply and CallBack have any effect in this
        // stub. Keys that iTween honours, such as speed, looptype, ignoretimescale and onstart,
        // are ignored, so each tween runs once over time seconds on scaled time.
        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._args = lower;
        if (lower.Contains("time"))
        {
            tween._time = Convert.ToSingle(lower["time"]);
        }
        if (lower.Contains("delay"))
        {
            tween._delay = Convert.ToSingle(lower["delay"]);
        }
        if (lower.Contains("easetype"))
        {
            object ease = lower["easetype"];
            tween._easeType = ease is EaseType easeType ? easeType : (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
        }
        if (lower.Contains("islocal"))
        {
            tween._isLocal = (bool)lower["islocal"];
        }
    }

    private void Update()
    {
        if (_done)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        if (!_running)
        {
            if (_elapsed < _delay)
            {
                return;
            }
            _running = true;
            TakeStart();
        }
        float t = _time > 0f ? Mathf.Clamp01((_elapsed - _delay) / _time) : 1f;
        Apply(t);
        if (t >= 1f)
        {
            Kill();
            CallBack("oncomplete", _args["oncompleteparams"]);
        }
    }

    private void Kill()
    {
        _done = true;
        enabled = false;
        Destroy(this);
    }

    /// <summary>Reads the start values once the delay is over.</summary>
    private void TakeStart()
    {
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other._running && !other._done && other._kind == _kind)
            {
                other.Kill();
            }
        }
        switch (_kind)
        {
            case Kind.Move:
            case Kind.ShakePosition:
                _start = _isLocal ? transform.localPosition : transform.position;
                _end = TargetVector("position");
                break;
            case Kind.Scale:
            case Kind.PunchScale:
                _start = transform.localScale;
                _end = TargetVector("scale");
                break;
            case Kind.Rotate:
            case Kind.ShakeRotation:
                _start = _isLocal ? transform.localEulerAngles : transform.eulerAngles;
                _end = TargetVector("rotation");
                // Each angle turns the short way round.
                _end = new Vector3(ShortWay(_start.x, _end.x), ShortWay(_start.y, _end.y), ShortWay(_start.z, _end.z));
                break;
            case Kind.Value:
                // Only numbers are tweened here. iTween's ValueTo also takes vectors, colours and
                // rects for from and to.
                _from = Convert.ToSingle(_args["from"]);
                _to = Convert.ToSingle(_args["to"]);
                break;
        }
    }

    /// <summary>The whole vector under key, else the start with any of x, y, z replaced.</summary>
    private Vector3 TargetVector(string key)
    {
        if (_args[key] is Vector3 whole)
        {
            return whole;
        }
        Vector3 v = _start;
        if (_args.Contains("x"))
        {
            v.x = Convert.ToSingle(_args["x"]);
        }
        if (_args.Contains("y"))
        {
            v.y = Convert.ToSingle(_args["y"]);
        }
        if (_args.Contains("z"))
        {
            v.z = Convert.ToSingle(_args["z"]);
        }
        return v;
    }

    private static float ShortWay(float start, float end)
    {
        float turn = (end - start) % 360f;
        if (turn > 180f)
        {
            turn -= 360f;
        }
        else if (turn < -180f)
        {
            turn += 360f;
        }
        return start + turn;
    }

    private void Apply(float t)
    {
        float e = Ease(_easeType, t);
        Vector3 amount = _args["amount"] is Vector3 a ? a : Vector3.zero;
        switch (_kind)
        {
            case Kind.Move:
                SetPosition(_start + (_end - _start) * e);
                break;
            case Kind.Scale:
                transform.localScale = _start + (_end - _start) * e;
                break;
            case Kind.Rotate:
                SetEuler(_start + (_end - _start) * e);
                break;
            case Kind.Value:
                CallBack("onupdate", _from + (_to - _from) * e);
                break;
            case Kind.PunchScale:
                // Swings three times round the start, dying out by the end.
                transform.localScale = _start + amount * ((float)Math.Sin(t * Math.PI * 6.0) * (1f - t));
                break;
            case Kind.ShakePosition:
                SetPosition(t < 1f ? _start + Shake(amount * (1f - t)) : _start);
                break;
            case Kind.ShakeRotation:
                SetEuler(t < 1f ? _start + Shake(amount * (1f - t)) : _start);
                break;
        }
    }

    private static Vector3 Shake(Vector3 range)
    {
        return new Vector3(
            UnityEngine.Random.Range(-range.x, range.x),
            UnityEngine.Random.Range(-range.y, range.y),
            UnityEngine.Random.Range(-range.z, range.z));
    }

    private void SetPosition(Vector3 p)
    {
        if (_isLocal)
        {
            transform.localPosition = p;
        }
        else
        {
            transform.position = p;
        }
    }

    private void SetEuler(Vector3 angles)
    {
        if (_isLocal)
        {
            transform.localEulerAngles = angles;
        }
        else
        {
            transform.eulerAngles = angles;
        }
    }

    private static float Ease(EaseType type, float t)
    {
        const float back = 1.70158f;
        switch (type)
        {
            case EaseType.easeOutQuad:
                return t * (2f - t);
            case EaseType.easeInCubic:
                return t * t * t;
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3.0) / 2f;
            case EaseType.easeInSine:
                return 1f - (float)Math.Cos(t * Math.PI / 2.0);
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2.0);
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * t);
            case EaseType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case EaseType.easeOutBack:
                float u = t - 1f;
                return u * u * ((back + 1f) * u + back) + 1f;
            default:
                return t;
        }
    }

    /// <summary>
    /// Calls the method named under key (e.g. "oncomplete") on every script of key+"target" (or
    /// this object) that has it, as Unity's SendMessage does; a method without parameters is
    /// called without the argument. Nothing happens when no script has it.
    /// </summary>
    private void CallBack(string key, object argument)
    {
        if (!(_args[key] is string methodName))
        {
            return;
        }
        GameObject target = _args[key + "target"] as GameObject ?? gameObject;
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = FindMethod(script.GetType(), methodName);
            if (method == null)
            {
                continue;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new[] { argument };
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    private static MethodInfo FindMethod(Type type, string name)
    {
        for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name && method.GetParameters().Length <= 1)
                {
                    return method;
                }
            }
        }
        return null;
    }
}

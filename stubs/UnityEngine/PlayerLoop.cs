// Stand-in for the Unity engine's player loop (host-facing, not Unity API): steps frames, runs the MonoBehaviour life cycle, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's frame loop. A frame (<see cref="Step"/>) advances Time by frameTime * timeScale, calls Start on
    /// behaviours not yet started, Update, resumes coroutines, LateUpdate, end-of-frame coroutines, due Invokes and
    /// finally the queued Destroys. Work posted to the main thread's SynchronizationContext runs at the frame's start.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Frames stepped since start (or the last Reset).</summary>
        public static int frameCount;

        /// <summary>Unscaled duration of one frame in seconds.</summary>
        public static float frameTime = 1f / 30f;

        /// <summary>Set by Application.Quit; ends Run.</summary>
        public static bool quitRequested;

        internal static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
        private static readonly List<(Object obj, float time)> _destroys = new List<(Object, float)>();
        private static readonly List<(AsyncOperation op, Action load)> _sceneLoads = new List<(AsyncOperation, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        private static readonly MainThreadContext _context = new MainThreadContext();

        /// <summary>The main thread's context: work posted from other threads runs at the start of the next frame.</summary>
        private sealed class MainThreadContext : SynchronizationContext
        {
            private readonly Queue<(SendOrPostCallback callback, object state)> _posted = new Queue<(SendOrPostCallback, object)>();

            /// <summary>
            /// Only Post is overridden, so Send keeps the base SynchronizationContext behaviour and
            /// runs the callback at once on the calling thread, while Unity's context passes Send
            /// calls from other threads to the main thread and waits for them.
            /// </summary>
            public override void Post(SendOrPostCallback callback, object state)
            {
                lock (_posted)
                {
                    _posted.Enqueue((callback, state));
                }
            }

            public void RunPosted()
            {
                while (true)
                {
                    (SendOrPostCallback callback, object state) work;
                    lock (_posted)
                    {
                        if (_posted.Count == 0)
                        {
                            return;
                        }
                        work = _posted.Dequeue();
                    }
                    try
                    {
                        work.callback(work.state);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        #region Frames
        public static void Step()
        {
            frameCount++;
            // Each frame moves game time by the fixed frameTime (scaled in Time.Advance), not by
            // measured wall-clock time as Unity's deltaTime is.
            Time.Advance(frameTime);
            SynchronizationContext.SetSynchronizationContext(_context);
            _context.RunPosted();
            RunSceneLoads();
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour mb in live)
            {
                if (mb._onEnableCalled && !mb._started && !mb._destroyed)
                {
                    mb._started = true;
                    if (Call(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
            // The frame has no fixed-timestep or physics phase, so FixedUpdate is never called
            // here, unlike in Unity.
            foreach (MonoBehaviour mb in live)
            {
                if (mb._onEnableCalled && mb._started)
                {
                    Call(mb, "Update");
                }
            }
            ResumeCoroutines(false);
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb._onEnableCalled && mb._started)
                {
                    Call(mb, "LateUpdate");
                }
            }
            ResumeCoroutines(true);
            RunInvokes();
            RunDestroys();
        }

        /// <summary>Steps frames until Application.Quit is called or maxFrames frames ran; returns the frames run.</summary>
        public static int Run(int maxFrames)
        {
            int n = 0;
            while (!quitRequested && n < maxFrames)
            {
                Step();
                n++;
            }
            return n;
        }

        /// <summary>Destroys every object and clears loop, scene and time state.</summary>
        public static void Reset()
        {
            // OnDestroy handlers may make new objects; those go too (a few passes at most).
            for (int pass = 0; pass < 3 && _objects.Count > 0; pass++)
            {
                foreach (GameObject go in Roots().Concat(_objects.ToList()).ToList())
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroys.Clear();
            _sceneLoads.Clear();
            frameCount = 0;
            quitRequested = false;
            Time.ResetClock();
            SceneManager.ResetState();
        }
        #endregion

        #region Scene registry
        /// <summary>Root objects of the scene, in creation order (prefab placeholders are not registered).</summary>
        internal static List<GameObject> Roots() => _objects.Where(go => go.transform._parent == null && !go._destroyed).ToList();

        internal static IEnumerable<GameObject> SceneGameObjects(bool includeInactive)
        {
            foreach (GameObject root in Roots())
            {
                foreach (GameObject go in Subtree(root))
                {
                    if (includeInactive || go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
            }
        }

        internal static IEnumerable<Object> SceneObjects(bool includeInactive)
        {
            foreach (GameObject go in SceneGameObjects(includeInactive))
            {
                yield return go;
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        private static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform._children)
            {
                AddSubtree(child.gameObject, list);
            }
        }

        private static List<MonoBehaviour> LiveBehaviours() =>
            SceneGameObjects(false).SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        #endregion

        #region Life cycle
        /// <summary>Applies a change that may activate or deactivate objects under go, then runs OnEnable/OnDisable.</summary>
        internal static void ChangeActivation(GameObject go, Action change)
        {
            List<(GameObject go, bool active)> before = Subtree(go).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach ((GameObject g, bool was) in before)
            {
                if (g._destroyed || was == g.activeInHierarchy)
                {
                    continue;
                }
                foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (was)
                    {
                        Deactivate(mb);
                        StopCoroutines(mb, c => true);
                    }
                    else
                    {
                        Activate(mb);
                    }
                }
            }
        }

        /// <summary>Awake (first time) and OnEnable (when enabled) for a behaviour whose object is active.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb._awakened && !mb._destroyed)
            {
                mb._awakened = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb._onEnableCalled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb._onEnableCalled)
            {
                mb._onEnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled)
            {
                if (mb._awakened && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                {
                    Activate(mb);
                }
            }
            else
            {
                Deactivate(mb);
            }
        }

        internal static void QueueDestroy(Object obj, float time) => _destroys.Add((obj, time));

        private static void RunDestroys()
        {
            List<(Object obj, float time)> due = _destroys.Where(d => d.time <= Time.time).ToList();
            _destroys.RemoveAll(d => d.time <= Time.time);
            foreach ((Object obj, float _) in due)
            {
                if (!obj._destroyed)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToArray())
                    {
                        Deactivate(mb);
                    }
                }
                foreach (GameObject g in tree)
                {
                    foreach (MonoBehaviour mb in g._components.OfType<MonoBehaviour>().ToArray())
                    {
                        EndBehaviour(mb);
                    }
                }
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g._components)
                    {
                        c._destroyed = true;
                    }
                    g._destroyed = true;
                    _objects.Remove(g);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    EndBehaviour(mb);
                }
                c.gameObject?._components.Remove(c);
                c._destroyed = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void EndBehaviour(MonoBehaviour mb)
        {
            StopCoroutines(mb, c => true);
            CancelInvokes(mb, null);
            if (mb._awakened && !mb._destroyed)
            {
                Call(mb, "OnDestroy");
            }
            mb._destroyed = true;
        }

        /// <summary>Sends OnApplicationPause(paused) to every live behaviour (for the host).</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                Call(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>Sends OnApplicationQuit to every live behaviour (for the host).</summary>
        public static void SendApplicationQuit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                Call(mb, "OnApplicationQuit");
            }
        }
        #endregion

        #region Reflection calls
        /// <summary>Most derived instance method of that name taking at most one argument (exactly argCount if given).</summary>
        private static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            if (_methods.TryGetValue((type, name + "/" + argCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !m.IsGenericMethodDefinition)
                    .Where(m => argCount < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == argCount)
                    .OrderBy(m => m.GetParameters().Length)
                    .FirstOrDefault();
                if (found != null)
                {
                    break;
                }
            }
            _methods[(type, name + "/" + argCount)] = found;
            return found;
        }

        /// <summary>Calls a life-cycle message if the behaviour declares it; exceptions are logged, as Unity does.</summary>
        private static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            if (mb._destroyed)
            {
                return null;
            }
            MethodInfo m = FindMethod(mb.GetType(), name, name == "OnApplicationPause" ? 1 : 0);
            return m == null ? null : Invoke(mb, m, arg);
        }

        internal static object CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + mb.GetType().Name);
                return null;
            }
            return Invoke(mb, m, arg);
        }

        private static object Invoke(MonoBehaviour mb, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner._destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { _owner = owner, _root = routine, _methodName = methodName };
            c._stack.Push(routine);
            _coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in _coroutines.Where(c => ReferenceEquals(c._owner, owner) && match(c)).ToList())
            {
                Finish(c);
            }
        }

        private static void Finish(Coroutine c)
        {
            c._done = true;
            c._stack.Clear();
            _coroutines.Remove(c);
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in _coroutines.ToList())
            {
                if (!c._done && (c._wait is WaitForEndOfFrame) == endOfFrame && IsReady(c))
                {
                    Advance(c);
                }
            }
        }

        private static bool IsReady(Coroutine c)
        {
            if (frameCount < c._readyFrame)
            {
                return false;
            }
            switch (c._wait)
            {
                case WaitForSeconds _:
                    return Time.time >= c._readyTime;
                case Coroutine other:
                    return other._done;
                case AsyncOperation op:
                    return op.isDone;
                case WWW www:
                    return www.isDone;
                default:
                    return true;
            }
        }

        /// <summary>Runs the coroutine until its next yield (nested enumerators run first).</summary>
        private static void Advance(Coroutine c)
        {
            while (!c._done)
            {
                IEnumerator top = c._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c._done)
                {
                    return;
                }
                if (!more)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0)
                    {
                        Finish(c);
                        // Coroutines that yielded this one resume in the same frame.
                        foreach (Coroutine waiter in _coroutines.Where(w => ReferenceEquals(w._wait, c)).ToList())
                        {
                            Advance(waiter);
                        }
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c._stack.Push(nested);
                    continue;
                }
                c._wait = y;
                c._readyFrame = frameCount + 1;
                if (y is WaitForSeconds w)
                {
                    c._readyTime = Time.time + w._seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c._readyFrame = frameCount;
                }
                return;
            }
        }
        #endregion

        #region Scene loads
        internal static void AddSceneLoad(AsyncOperation op, Action load) => _sceneLoads.Add((op, load));

        private static void RunSceneLoads()
        {
            foreach ((AsyncOperation op, Action load) in _sceneLoads.ToList())
            {
                // Progress is faked at a fixed 0.3 per frame rather than following a real load:
                // from 0 it reads 0.3, 0.6 and then 0.9 over three frames, and with
                // allowSceneActivation true the load runs and isDone becomes true on the fourth
                // frame; with it false, the operation stays at 0.9.
                if (op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    _sceneLoads.Remove((op, load));
                    load();
                    op.Finish();
                }
            }
        }
        #endregion

        #region Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            _invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time });

        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            _invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry i in _invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                if (!_invokes.Contains(i))
                {
                    continue;
                }
                _invokes.Remove(i);
                if (!i.owner._destroyed)
                {
                    CallByName(i.owner, i.method, null);
                }
            }
        }
        #endregion
    }
}

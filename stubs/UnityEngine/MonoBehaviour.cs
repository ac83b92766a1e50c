// Stand-in for the Unity engine (UnityEngine.MonoBehaviour, Coroutine and the yield instructions): coroutines and Invoke run on PlayerLoop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awakened;
        internal bool _onEnableCalled;
        internal bool _started;

        #region Coroutines
        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = PlayerLoop.CallByName(this, methodName, value);
            if (result is IEnumerator routine)
            {
                return PlayerLoop.StartCoroutine(this, routine, methodName);
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
            return null;
        }

        public void StopCoroutine(string methodName) => PlayerLoop.StopCoroutines(this, c => c._methodName == methodName);

        public void StopCoroutine(Coroutine routine) => PlayerLoop.StopCoroutines(this, c => ReferenceEquals(c, routine));

        public void StopCoroutine(IEnumerator routine) => PlayerLoop.StopCoroutines(this, c => ReferenceEquals(c._root, routine));

        public void StopAllCoroutines() => PlayerLoop.StopCoroutines(this, c => true);
        #endregion

        #region Invoke
        /// <summary>Calls the named method after <paramref name="time"/> seconds of game time.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.AddInvoke(this, methodName, time);

        public void CancelInvoke() => PlayerLoop.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => PlayerLoop.CancelInvokes(this, methodName);
        #endregion
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it from another coroutine to wait until it finishes.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _methodName;
        internal readonly System.Collections.Generic.Stack<IEnumerator> _stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object _wait;
        internal int _readyFrame;
        internal float _readyTime;
        internal bool _done;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Progress of a background operation (scene loads); yield it to wait until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        /// <summary>
        /// Handlers added after Finish are never called in this stub, whereas Unity calls a handler
        /// at once when it is registered on an operation that has already completed.
        /// </summary>
        public event Action<AsyncOperation> completed;

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Base of a list entry that shows one DataStructBase. Its parts are its children keyed by
    /// the number leading their names. A click on its own UIButton makes it the current entry and
    /// runs the function the list set.
    /// </summary>
    public class SimpleInfoBase : MonoBehaviour
    {
        protected static SimpleInfoBase _current = null;
        /// <summary>
        /// The entry clicked last.
        /// </summary>
        public static SimpleInfoBase current { get { return _current; } }

        private bool _isInitialize = false;
        private Dictionary<int, GameObject> _parts = null;
        private UITweener[] _tweenerList = null;
        private EventDelegate.Callback _simpleInfoFuncUnit = null;

        private DataStructBase _infoData = null;
        public DataStructBase infoData { get { return _infoData; } }

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            _isInitialize = true;
            _parts = TREE.GetChildList<GameObject>(gameObject);
            _tweenerList = GetComponentsInChildren<UITweener>(true);

            UIButton button = GetComponent<UIButton>();
            if (button != null)
            {
                EventDelegate.Add(button.onClick, Click);
            }

            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        protected T GetPart<T>(int key) where T : UnityEngine.Object
        {
            return TREE.GetPart<T>(_parts, key);
        }

        protected T GetPart<T>(Enum key) where T : UnityEngine.Object
        {
            return TREE.GetPart<T>(_parts, Convert.ToInt32(key));
        }

        public void SetSimpleInfo(DataStructBase data)
        {
            Initialize();
            _infoData = data;
            OnSetSimpleInfo(data);
        }

        protected virtual void OnSetSimpleInfo(DataStructBase data)
        {
        }

        public virtual void SetSimpleInfoFuncUnit(EventDelegate.Callback func)
        {
            Initialize();
            _simpleInfoFuncUnit = func;
        }

        /// <summary>
        /// Plays the entry's tweens again from their start.
        /// </summary>
        public void ResetTweener()
        {
            Initialize();
            for (int i = 0; i < _tweenerList.Length; i++)
            {
                _tweenerList[i].ResetToBeginning();
                _tweenerList[i].PlayForward();
            }
        }

        private void Click()
        {
            _current = this;
            if (_simpleInfoFuncUnit != null)
            {
                _simpleInfoFuncUnit();
            }
        }
    }
}

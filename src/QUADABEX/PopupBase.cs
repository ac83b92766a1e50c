using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Base of the screens' popups. The popups are the children of the scene's PopupRoot, each
    /// keyed by its UIPopupNo (the number leading its name), and their own parts are their
    /// children keyed the same way; part CLOSE_BUTTON_PART, when present, closes the popup.
    /// A default popup (isIndependent false) takes the place of the popups open before it; a
    /// separate one opens over them. Closing runs the function set by SetCloseAfterFunc once.
    /// </summary>
    public class PopupBase : MonoBehaviour
    {
        private const int CLOSE_BUTTON_PART = 99;
        private const float DIRECTING_TIME = 0.2f;
        private const float DIRECTING_START_SCALE = 0.8f;

        #region Static
        /// <summary>
        /// The object holding the popups; null until the scene's popups are gathered.
        /// </summary>
        public static GameObject _popupView = null;

        private static Dictionary<int, PopupBase> _popupList = new Dictionary<int, PopupBase>();
        // Open popups, the last opened last.
        private static List<PopupBase> _openPopupList = new List<PopupBase>();

        protected static PopupBase _current = null;
        /// <summary>
        /// The popup on top, or the last closed one when none is open.
        /// </summary>
        public static PopupBase current { get { return _current; } }

        /// <summary>
        /// The popup on top, null when none is open.
        /// </summary>
        public static PopupBase topOpenPopup
        {
            get { return _openPopupList.Count > 0 ? _openPopupList[_openPopupList.Count - 1] : null; }
        }

        public static void InitializePopups(GameObject popupView)
        {
            _popupList = TREE.GetChildList<PopupBase>(popupView);
            _openPopupList.Clear();
            _current = null;

            foreach (KeyValuePair<int, PopupBase> pair in _popupList)
            {
                pair.Value.Initialize();
            }

            _popupView = popupView;
        }

        public static void ReleasePopups(GameObject popupView)
        {
            if (_popupView != popupView)
            {
                return;
            }

            _popupView = null;
            _popupList.Clear();
            _openPopupList.Clear();
            _current = null;
        }

        public static PopupBase GetPopup(UIPopupNo popupNo)
        {
            PopupBase popup;
            if (_popupList.TryGetValue((int)popupNo, out popup) == false)
            {
                Debug.LogErrorWithAdditionalData("[PopupBase] GetPopup, no popup. popupNo= ", popupNo);
                return null;
            }

            return popup;
        }

        public static T GetPopup<T>(UIPopupNo popupNo) where T : PopupBase
        {
            return GetPopup(popupNo) as T;
        }
        #endregion

        private Dictionary<int, GameObject> _parts = null;
        protected Dictionary<int, GameObject> parts { get { return _parts; } }

        private bool _isOpen = false;
        public bool isOpen { get { return _isOpen; } }

        private Action _closeAfterFunc = null;

        private void Initialize()
        {
            _parts = TREE.GetChildList<GameObject>(gameObject);

            UIButton closeButton = GetPart<UIButton>(CLOSE_BUTTON_PART);
            if (closeButton == null && _parts.ContainsKey(CLOSE_BUTTON_PART))
            {
                closeButton = _parts[CLOSE_BUTTON_PART].GetComponentInChildren<UIButton>();
            }

            if (closeButton != null)
            {
                EventDelegate.Add(closeButton.onClick, ClosePopup);
            }

            OnInitialize();
            gameObject.SetActive(false);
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

        #region Open And Close
        public void OpenDefaultPopup()
        {
            OpenPopup(false);
        }

        public void OpenSeparatePopup()
        {
            OpenPopup(true);
        }

        public virtual void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            if (isIndependent == false)
            {
                PopupBase[] openPopupList = _openPopupList.ToArray();
                for (int i = openPopupList.Length - 1; i >= 0; i--)
                {
                    if (openPopupList[i] != this)
                    {
                        openPopupList[i].ClosePopup();
                    }
                }
            }

            _openPopupList.Remove(this);
            _openPopupList.Add(this);
            _current = this;
            _isOpen = true;
            _closeAfterFunc = null;

            gameObject.SetActive(true);

            if (isFadeDirecting)
            {
                UIPanel panel = GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.alpha = 0f;
                    TweenAlpha.Begin(gameObject, DIRECTING_TIME, 1f);
                }
            }

            if (isScaleDirecitng)
            {
                transform.localScale = Vector3.one * DIRECTING_START_SCALE;
                TweenScale.Begin(gameObject, DIRECTING_TIME, Vector3.one);
            }
        }

        public virtual void ClosePopup()
        {
            if (_isOpen == false)
            {
                return;
            }

            _isOpen = false;
            _openPopupList.Remove(this);
            if (_openPopupList.Count > 0)
            {
                _current = _openPopupList[_openPopupList.Count - 1];
            }

            gameObject.SetActive(false);

            Action closeAfterFunc = _closeAfterFunc;
            _closeAfterFunc = null;
            if (closeAfterFunc != null)
            {
                closeAfterFunc();
            }
        }

        /// <summary>
        /// Runs once, after the popup next closes. Opening the popup clears it, so set it after
        /// opening.
        /// </summary>
        public void SetCloseAfterFunc(Action closeAfterFunc)
        {
            _closeAfterFunc = closeAfterFunc;
        }

        /// <summary>
        /// Closes every open popup, the top one first.
        /// </summary>
        public void CloseAllPopup()
        {
            PopupBase[] openPopupList = _openPopupList.ToArray();
            for (int i = openPopupList.Length - 1; i >= 0; i--)
            {
                openPopupList[i].ClosePopup();
            }
        }
        #endregion
    }

    /// <summary>
    /// The scene object whose children are the popups: it gathers and initializes them when it
    /// wakes.
    /// </summary>
    public class PopupRoot : MonoBehaviour
    {
        private void Awake()
        {
            PopupBase.InitializePopups(gameObject);
        }

        private void OnDestroy()
        {
            PopupBase.ReleasePopups(gameObject);
        }
    }
}

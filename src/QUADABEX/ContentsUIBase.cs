using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Base of the lobby's full-screen views. The views are the children of the scene's
    /// ContentsUIRoot, each keyed by its UIViewNo (the number leading its name), and their own
    /// parts are their children keyed the same way. One view shows at a time: opening a view
    /// closes the current one and records it in the BackButton's history.
    /// </summary>
    public class ContentsUIBase : MonoBehaviour
    {
        #region Static
        private static Dictionary<int, ContentsUIBase> _viewList = new Dictionary<int, ContentsUIBase>();
        private static GameObject _viewParent = null;

        private static ContentsUIBase _currentView = null;
        /// <summary>
        /// The view showing, null when none is.
        /// </summary>
        public static ContentsUIBase currentView { get { return _currentView; } }

        public static void InitializeViews(GameObject viewParent)
        {
            _viewList = TREE.GetChildList<ContentsUIBase>(viewParent);
            _viewParent = viewParent;
            _currentView = null;

            foreach (KeyValuePair<int, ContentsUIBase> pair in _viewList)
            {
                pair.Value.Initialize((UIViewNo)pair.Key);
            }
        }

        public static void ReleaseViews(GameObject viewParent)
        {
            if (_viewParent != viewParent)
            {
                return;
            }

            _viewParent = null;
            _viewList.Clear();
            _currentView = null;
        }

        public static ContentsUIBase GetView(UIViewNo viewNo)
        {
            ContentsUIBase view;
            if (_viewList.TryGetValue((int)viewNo, out view) == false)
            {
                Debug.LogErrorWithAdditionalData("[ContentsUIBase] GetView, no view. viewNo= ", viewNo);
                return null;
            }

            return view;
        }

        public static T GetView<T>(UIViewNo viewNo) where T : ContentsUIBase
        {
            return GetView(viewNo) as T;
        }
        #endregion

        private UIViewNo _viewNo = UIViewNo.kNone;
        public UIViewNo viewNo { get { return _viewNo; } }

        private Dictionary<int, GameObject> _parts = null;
        protected Dictionary<int, GameObject> parts { get { return _parts; } }

        private Action _backButtonCloseViewAction = null;
        /// <summary>
        /// What the back button does on this view in place of returning to the previous view.
        /// </summary>
        public Action backButtonCloseViewAction { get { return _backButtonCloseViewAction; } }

        private void Initialize(UIViewNo viewNo)
        {
            _viewNo = viewNo;
            _parts = TREE.GetChildList<GameObject>(gameObject);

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

        protected void SetBackButtonCloseViewAction(Action action)
        {
            _backButtonCloseViewAction = action;
        }

        public virtual void OpenView()
        {
            if (_currentView != null && _currentView != this)
            {
                _currentView.CloseView();
            }

            _currentView = this;
            gameObject.SetActive(true);
            MonoSingleton<BackButton>.instance.AddView(_viewNo);
        }

        public virtual void CloseView()
        {
            if (_currentView == this)
            {
                _currentView = null;
            }

            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The scene object whose children are the views: it gathers and initializes them when it
    /// wakes and opens the first view when it starts.
    /// </summary>
    public class ContentsUIRoot : MonoBehaviour
    {
        [SerializeField]
        private UIViewNo _firstViewNo = UIViewNo.kContentsMainView;

        private void Awake()
        {
            ContentsUIBase.InitializeViews(gameObject);
        }

        private void Start()
        {
            ContentsUIBase firstView = ContentsUIBase.GetView(_firstViewNo);
            if (firstView != null)
            {
                firstView.OpenView();
            }
        }

        private void OnDestroy()
        {
            ContentsUIBase.ReleaseViews(gameObject);
        }
    }
}

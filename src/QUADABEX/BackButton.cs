using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The device back key and the screens' back buttons. Back closes the popup on top; with no
    /// popup open it runs the current view's own back action, or closes the last view in the
    /// history and opens the one before it. The first view in the history stays. A lock, or an
    /// open message box (MessagePopup, which waits for its own buttons), makes back do nothing.
    /// </summary>
    public partial class BackButton : MonoSingleton<BackButton>
    {
        // Views in the order they were opened, each once.
        private List<UIViewNo> _viewHistory = new List<UIViewNo>();
        private bool _isLock = false;

        public void SetLock(bool isLock)
        {
            _isLock = isLock;
        }

        public void AddView(UIViewNo viewNo)
        {
            _viewHistory.Remove(viewNo);
            _viewHistory.Add(viewNo);
        }

        public void RemoveView(UIViewNo viewNo)
        {
            _viewHistory.Remove(viewNo);
        }

        /// <summary>
        /// Closes every view in the history and empties it.
        /// </summary>
        public void CloseAllOpenView()
        {
            for (int i = _viewHistory.Count - 1; i >= 0; i--)
            {
                ContentsUIBase view = ContentsUIBase.GetView(_viewHistory[i]);
                if (view != null)
                {
                    view.CloseView();
                }
            }

            _viewHistory.Clear();
        }

        public void RunBackButton()
        {
            if (_isLock || FENNODEX.MessagePopup.currentMessagePopup != null)
            {
                return;
            }

            PopupBase popup = PopupBase.topOpenPopup;
            if (popup != null)
            {
                popup.ClosePopup();
                return;
            }

            if (_viewHistory.Count == 0)
            {
                return;
            }

            ContentsUIBase view = ContentsUIBase.GetView(_viewHistory[_viewHistory.Count - 1]);
            if (view != null && view.backButtonCloseViewAction != null)
            {
                view.backButtonCloseViewAction();
                return;
            }

            if (_viewHistory.Count == 1)
            {
                return;
            }

            _viewHistory.RemoveAt(_viewHistory.Count - 1);
            if (view != null)
            {
                view.CloseView();
            }

            ContentsUIBase previousView = ContentsUIBase.GetView(_viewHistory[_viewHistory.Count - 1]);
            if (previousView != null)
            {
                previousView.OpenView();
            }
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Base for login-scene UI parts. The root calls Initialize on every part it finds below it,
    /// and each subclass does its setup in OnInitialize, once.
    /// </summary>
    public abstract class LoginUIBase : MonoBehaviour
    {
        #region Initialize Method
        private bool _isInitialize = false;

        protected abstract void OnInitialize();

        public void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            _isInitialize = true;
            OnInitialize();
        }
        #endregion
    }

    /// <summary>
    /// The Login scene's root: gathers its LoginUIBase parts by key from its children and
    /// initializes them before their Start runs.
    /// </summary>
    public class LoginUIRoot : MonoBehaviour
    {
        private Dictionary<int, LoginUIBase> _loginUIList = null;

        #region Unity Event
        private void Awake()
        {
            Initialize();
        }
        #endregion

        #region Initialize Methods
        public void Initialize()
        {
            _loginUIList = TREE.GetChildList<LoginUIBase>(gameObject);
            foreach (KeyValuePair<int, LoginUIBase> pair in _loginUIList)
            {
                pair.Value.Initialize();
            }
        }
        #endregion
    }
}

using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// MonoBehaviour singleton: the one placed in the scene, or a new object holding it. OnInitialize
    /// runs once, when the instance wakes.
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                }

                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                return;
            }

            _instance = (T)this;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}

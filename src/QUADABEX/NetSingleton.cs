using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Holder of the network MonoBehaviours: one object a type, kept across scene loads.
    /// </summary>
    public class NetSingleton<T> where T : MonoBehaviour
    {
        private static T _instance;

        public static T instance
        {
            get
            {
                if (_instance == null)
                {
                    var holder = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<T>();
                }

                return _instance;
            }
        }
    }
}

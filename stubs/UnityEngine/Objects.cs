// Stand-in for the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour): live objects, components, activation and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;

        internal int _instanceId = NextId();
        internal bool _destroyed;
        private string _name = "";

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        internal static int NextId() => ++_nextId;

        public int GetInstanceID() => _instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        #region Null semantics (a destroyed Object equals null)
        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && _destroyed;
        }

        public override int GetHashCode() => _instanceId;
        #endregion

        #region Destroy / Instantiate / Find
        /// <summary>Destroys at the end of the current frame (after <paramref name="t"/> seconds of game time).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.QueueDestroy(obj, Time.time + t);
            }
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                PlayerLoop.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go))
            {
                // For a child object this stub marks its root as kept across scene loads, while
                // Unity only logs a warning that DontDestroyOnLoad works for root objects or
                // components on root objects.
                go.transform.root.gameObject._dontDestroyOnLoad = true;
            }
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            (T)Cloner.Clone(original, parent, instantiateInWorldSpace);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = (T)Cloner.Clone(original, parent, false);
            Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return clone;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);

        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, false);

        /// <summary>First live component of type T on an active object of the scene.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectOfType<T>(false);

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object =>
            PlayerLoop.SceneObjects(includeInactive).OfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object =>
            PlayerLoop.SceneObjects(includeInactive).OfType<T>().ToArray();

        public static Object FindObjectOfType(Type type) =>
            PlayerLoop.SceneObjects(false).FirstOrDefault(type.IsInstanceOfType);

        public static Object[] FindObjectsOfType(Type type) =>
            PlayerLoop.SceneObjects(false).Where(type.IsInstanceOfType).ToArray();
        #endregion
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _inScene = true;
        internal bool _dontDestroyOnLoad;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            _inScene = inScene;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (inScene)
            {
                PlayerLoop._objects.Add(this);
            }
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is stored here, unlike Unity, which logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when the tag is not
        /// defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf)
                {
                    return false;
                }
                Transform p = _transform._parent;
                return p != null ? p.gameObject.activeInHierarchy : _inScene;
            }
        }

        /// <summary>
        /// A plain string comparison: a tag that is not defined just gives false here, while Unity
        /// also logs an error for it.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf != value && !_destroyed)
            {
                PlayerLoop.ChangeActivation(this, () => _activeSelf = value);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.StartsWith("/"))
            {
                return FindPath(PlayerLoop.Roots(), name.Substring(1));
            }
            string first = name.Split('/')[0];
            foreach (GameObject go in PlayerLoop.SceneGameObjects(false))
            {
                if (go.name == first)
                {
                    GameObject found = FindPath(new[] { go }, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject FindPath(IEnumerable<GameObject> starts, string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in starts)
            {
                if (go.name != parts[0] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = parts.Length > 1 ? go.transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.transform;
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        #region Components
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent is added in this stub, while Unity adds
            // every type the attribute names.
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
            {
                PlayerLoop.Activate(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T t && !c._destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type) =>
            _components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c._destroyed);

        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => ComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => ComponentsInChildren<T>(includeInactive).ToArray();

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            result.AddRange(ComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    T c = t.gameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default;
        }

        // As in Unity: the GameObject itself is always searched; inactive children only with includeInactive.
        private IEnumerable<T> ComponentsInChildren<T>(bool includeInactive)
        {
            foreach (T c in GetComponents<T>())
            {
                yield return c;
            }
            foreach (Transform child in _transform._children.ToArray())
            {
                if (!includeInactive && !child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                foreach (T c in child.gameObject.ComponentsInChildren<T>(includeInactive))
                {
                    yield return c;
                }
            }
        }
        #endregion
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject?.transform;

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get => _gameObject.tag;
            set => _gameObject.tag = value;
        }

        public bool CompareTag(string t) => _gameObject.tag == t;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => _gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => _gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) => _gameObject.GetComponentsInChildren(includeInactive, result);
        public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (this is MonoBehaviour mb)
                    {
                        PlayerLoop.EnabledChanged(mb);
                    }
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy;
    }
}

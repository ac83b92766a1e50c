// Stand-in for the Unity engine (Object.Instantiate): deep copy of a GameObject hierarchy with its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Clones like Unity: every object of the hierarchy and every component; serialized fields (public or
    /// [SerializeField]) are copied, references into the source hierarchy are remapped to the clones, and arrays,
    /// lists and [Serializable] classes are copied. Awake/OnEnable then run on the active clones.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                // An object outside a GameObject hierarchy is copied field by field, with private
                // and non-serialized fields included and references shared. Unity copies such an
                // object through its serialized fields only.
                Object copy = (Object)MemberwiseCopy(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, pair.Value, src.GetType(), map, 0);
                }
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldSpace);
            }
            if (root.activeInHierarchy)
            {
                foreach (GameObject go in PlayerLoop.Subtree(root))
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (MonoBehaviour mb in go._components.OfType<MonoBehaviour>().ToArray())
                    {
                        PlayerLoop.Activate(mb);
                    }
                }
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            Transform t = go.transform;
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = t;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform._parent = t;
                t._children.Add(childCopy.transform);
            }
            return go;
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    {
                        Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                        }
                        return copy;
                    }
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }
                return copy;
            }
            if (!type.IsValueType && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type) && depth < MaxDepth
                && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, type, map, depth + 1);
                return copy;
            }
            // Any other value, such as a dictionary or an object of a class without
            // [Serializable], is assigned as is, so the clone and the source share it. Unity does
            // not copy such fields and leaves the clone with its own initial value.
            return value;
        }

        private static object MemberwiseCopy(Object original)
        {
            MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)clone.Invoke(original, null);
            copy._instanceId = Object.NextId();
            return copy;
        }
    }
}

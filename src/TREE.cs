using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen's parts: the direct children of an object, keyed by the number that leads each
/// child's name ("7_BoosterPackPage" is part 7). Children whose name carries no number are not
/// parts.
/// </summary>
public static class TREE
{
    public static Dictionary<int, T> GetChildList<T>(this GameObject parent) where T : Object
    {
        var childList = new Dictionary<int, T>();
        Transform parentTransform = parent.transform;
        for (int i = 0; i < parentTransform.childCount; i++)
        {
            Transform child = parentTransform.GetChild(i);
            int key;
            if (TryGetKey(child.name, out key) == false)
            {
                continue;
            }

            T part = typeof(T) == typeof(GameObject) ? child.gameObject as T : child.GetComponent(typeof(T)) as T;
            if (part != null)
            {
                childList[key] = part;
            }
        }

        return childList;
    }

    /// <summary>
    /// The part under the key as the given type: the part itself for GameObject, else its
    /// component. Null when the part or the component is missing.
    /// </summary>
    public static T GetPart<T>(Dictionary<int, GameObject> parts, int key) where T : Object
    {
        GameObject part;
        if (parts == null || parts.TryGetValue(key, out part) == false || part == null)
        {
            return null;
        }

        return typeof(T) == typeof(GameObject) ? part as T : part.GetComponent(typeof(T)) as T;
    }

    public static Dictionary<int, GameObject> GetChildList(GameObject parent)
    {
        return GetChildList<GameObject>(parent);
    }

    public static void RemoveAllChildObject(GameObject parent)
    {
        Transform parentTransform = parent.transform;
        for (int i = parentTransform.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(parentTransform.GetChild(i).gameObject);
        }
    }

    private static bool TryGetKey(string name, out int key)
    {
        int length = 0;
        while (length < name.Length && char.IsDigit(name[length]))
        {
            length++;
        }

        key = 0;
        return length > 0 && int.TryParse(name.Substring(0, length), out key);
    }
}

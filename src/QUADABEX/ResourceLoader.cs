/*
 * Caches assets loaded by path in a static dictionary so that later calls with the same path reuse
 * the asset until ReleaseAllResource empties it. Every CreatePrefab overload either loads through
 * LoadResource or is handed a prefab, and all of them end in the overload that instantiates under
 * a parent; the position overloads then move the new object. PlayEffectSound loads its clip the
 * same way and passes it to the EffectAudioController singleton.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Loads game resources by path and keeps them until ReleaseAllResource. A resource marked as
    /// bundled is looked up the same way: downloaded bundles are host data here.
    /// </summary>
    public static class ResourceLoader
    {
        /// <summary>
        /// The key is the path alone, so one path holds one asset at a time, and loading it as
        /// another type replaces the entry.
        /// </summary>
        private static Dictionary<string, Object> _resourceList = new Dictionary<string, Object>();

        public static T LoadResource<T>(string path, bool isBundle = false) where T : Object
        {
            Object resource;
            // Reloads when the path is absent, when the cached object was destroyed (Unity's ==
            // null is true for it), or when it is not a T; for example, a path cached as a
            // TextAsset and then asked for as a GameObject reloads and overwrites the entry.
            if (_resourceList.TryGetValue(path, out resource) == false || resource == null || (resource is T) == false)
            {
                resource = Resources.Load<T>(path);
                // A failed load is logged and returns null without caching anything, so the next
                // call with that path tries Resources.Load again.
                if (resource == null)
                {
                    Debug.LogError("[ResourceLoader] LoadResource, no resource. path= " + path);
                    return null;
                }

                _resourceList[path] = resource;
            }

            return (T)resource;
        }

        public static GameObject CreatePrefab(string path, Transform parent, bool isBundle = false)
        {
            return CreatePrefab(LoadResource<GameObject>(path, isBundle), parent);
        }

        public static GameObject CreatePrefab(Object prefab, Transform parent)
        {
            if (prefab == null)
            {
                return null;
            }

            return (GameObject)Object.Instantiate(prefab, parent);
        }

        public static GameObject CreatePrefab(string path, Vector3 position, bool isBundle = false)
        {
            return CreatePrefab(LoadResource<GameObject>(path, isBundle), null, position);
        }

        public static GameObject CreatePrefab(string path, Transform parent, Vector3 position)
        {
            return CreatePrefab(LoadResource<GameObject>(path), parent, position);
        }

        public static GameObject CreatePrefab(Object prefab, Transform parent, Vector3 position)
        {
            GameObject createObject = CreatePrefab(prefab, parent);
            if (createObject != null)
            {
                // The world position is set after parenting, so the parent's transform does not
                // offset it.
                createObject.transform.position = position;
            }

            return createObject;
        }

        /// <summary>
        /// Plays the sound at path + soundName through the EffectAudioController, after delayTime
        /// seconds, unless the same sound started less than duplicateBlockMilliseconds before.
        /// </summary>
        public static void PlayEffectSound(string path, string soundName, bool isBundle = false, float delayTime = 0f, int duplicateBlockMilliseconds = 0, float volume = 1f)
        {
            if (string.IsNullOrEmpty(soundName))
            {
                return;
            }

            AudioClip clip = LoadResource<AudioClip>(path + soundName, isBundle);
            if (clip == null)
            {
                return;
            }

            MonoSingleton<EffectAudioController>.instance.PlayEffectAudio(clip, delayTime, duplicateBlockMilliseconds, volume);
        }

        public static void ReleaseAllResource()
        {
            // Only the references held here are dropped; later calls go back to Resources.Load.
            _resourceList.Clear();
        }
    }
}

/*
 * Keeps reusable GameObject pools keyed by string, one map for in-game units and one for effects.
 * A get call returns the first pooled object that is inactive in the hierarchy; otherwise it loads
 * the prefab at path and adds the new object to that key's pool. Callers return an object to the
 * pool just by deactivating it. If a unit cannot be created, a connecting PVP session is
 * disconnected and an exception popup opens whose button restarts the game; an effect failure is
 * only logged. The Reset methods forget pooled objects without destroying them.
 */
using QUADABEX;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class ObjectPoolingManager : GSingleton<ObjectPoolingManager>
    {
        private Dictionary<string, List<GameObject>> _ingameUnitObjectList = new Dictionary<string, List<GameObject>>();
        private Dictionary<string, List<GameObject>> _ingameEffectObjectList = new Dictionary<string, List<GameObject>>();

        public GameObject GetIngameUnitObject(string key, string path)
        {
            GameObject resultObject = null;

            if (!_ingameUnitObjectList.ContainsKey(key))
            {
                // The first request for a key creates that key's empty pool.
                _ingameUnitObjectList.Add(key, new List<GameObject>());
            }

            GameObject iterObject = null;
            for (int i = 0; i < _ingameUnitObjectList[key].Count; i++)
            {
                iterObject = _ingameUnitObjectList[key][i];

                // Entries destroyed elsewhere compare equal to null under Unity's overloaded
                // operator, so they are skipped but stay in the list.
                if (iterObject == null)
                {
                    continue;
                }

                // activeInHierarchy is also false when a parent is inactive, so such an object
                // counts as free even if its own active flag is set.
                if (!iterObject.activeInHierarchy)
                {
                    resultObject = iterObject;
                    break;
                }
            }

            if (resultObject == null)
            {
                // New units are always created at the origin, with the bundle flag set.
                resultObject = ResourceLoader.CreatePrefab(path, Vector3.zero, true);

                _ingameUnitObjectList[key].Add(resultObject);
            }

            if (resultObject == null)
            {
                QUADABEX.Debug.LogError("[ObjectPoolingManager] GetIngameUnitObject, Not Create UnitResource... Name : " + path);

                if(NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
                {
                    NetSingleton<PVPNetHandler_Clone>.instance.DisconnectServer();
                }

                GlobalMobileMessagePopup.OpenInGameExceptionPopup(() =>
                {
                    RestartGame();
                });
            }

            return resultObject;
        }

        public GameObject GetIngameEffectObject(string key, string path, Transform parent = null, bool isBundle = true)
        {
            GameObject resultObject = null;

            if (!_ingameEffectObjectList.ContainsKey(key))
            {
                _ingameEffectObjectList.Add(key, new List<GameObject>());
            }

            GameObject iterObject = null;
            for (int i = 0; i < _ingameEffectObjectList[key].Count; i++)
            {
                iterObject = _ingameEffectObjectList[key][i];

                // As in the unit loop, entries destroyed elsewhere compare equal to null and are
                // skipped.
                if (iterObject == null)
                {
                    continue;
                }

                if (!iterObject.activeInHierarchy)
                {
                    resultObject = iterObject;
                    break;
                }
            }

            if (resultObject == null)
            {
                // With a parent, the new effect is created under it; without one it is created at
                // the origin. This applies only to new objects, and reused ones keep their current
                // parent.
                if (parent != null)
                {
                    resultObject = ResourceLoader.CreatePrefab(path, parent, isBundle);
                }
                else
                {
                    resultObject = ResourceLoader.CreatePrefab(path, Vector3.zero, isBundle);
                }

                _ingameEffectObjectList[key].Add(resultObject);
            }

            if (resultObject == null)
            {
                QUADABEX.Debug.LogError("[ObjectPoolingManager] GetIngameEffectObject, Not Create EffectResource... Name : " + path);
            }

            return resultObject;
        }

        public void ResetIngameUnitObjectList()
        {
            // Clearing drops references only: objects already in the scene remain and will not be
            // handed out again.
            _ingameUnitObjectList.Clear();
        }

        public void ResetIngameEffectObjectList()
        {
            _ingameEffectObjectList.Clear();
        }

        public void ResetIngameAllObjectList()
        {
            _ingameUnitObjectList.Clear();
            _ingameEffectObjectList.Clear();
        }

        private void RestartGame()
        {
            // During a PVP connection the net handler performs the restart. Otherwise in-game data
            // is reset and Login loads through the loading scene, which is ChangeScene's default.
            if (NetSingleton<PVPNetHandler_Clone>.instance.isConnecting)
            {
                NetSingleton<PVPNetHandler_Clone>.instance.RestartGame();
                return;
            }

            FENNODEXUtil.ResetInGameData();

            QUADABEX.SceneChanger.ChangeScene(QUADABEX.SceneList.Login);
        }
    }
}

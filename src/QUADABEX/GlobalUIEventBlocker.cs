using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Blocks UI input while any block is set. Each block has a key (-1 when none is given) and a
    /// reason; the same key releases it, and a block given a time releases itself after that many
    /// seconds. The blocker's parts are keyed by EventBlockType: part None covers the screen while
    /// anything blocks, and the Loading and PoorNetwork parts show while a block of their type is
    /// set. It stays across scene loads.
    /// </summary>
    public class GlobalUIEventBlocker : MonoSingleton<GlobalUIEventBlocker>
    {
        private const int DEFAULT_BLOCK_KEY = -1;

        private Dictionary<int, EventBlockType> _blockList = new Dictionary<int, EventBlockType>();
        private Dictionary<int, GameObject> _parts = null;

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);
            _parts = TREE.GetChildList<GameObject>(gameObject);
            RefreshBlocker();
        }

        public void SetEventBlocker(bool isBlock, int blockKey)
        {
            SetEventBlocker(isBlock, EventBlockType.None, blockKey);
        }

        public void SetEventBlocker(bool isBlock, EventBlockType blockType = EventBlockType.None, int blockKey = DEFAULT_BLOCK_KEY, float blockTime = -1f)
        {
            if (isBlock)
            {
                _blockList[blockKey] = blockType;
                if (blockTime > 0f)
                {
                    StartCoroutine(ReleaseBlock(blockKey, blockTime));
                }
            }
            else
            {
                _blockList.Remove(blockKey);
            }

            RefreshBlocker();
        }

        private IEnumerator ReleaseBlock(int blockKey, float blockTime)
        {
            yield return YieldUtil.GetWaitForSeconds(blockTime);
            SetEventBlocker(false, blockKey);
        }

        private void RefreshBlocker()
        {
            foreach (KeyValuePair<int, GameObject> pair in _parts)
            {
                bool isActive = _blockList.Count > 0
                                && (pair.Key == (int)EventBlockType.None || _blockList.ContainsValue((EventBlockType)pair.Key));
                pair.Value.SetActive(isActive);
            }
        }
    }
}

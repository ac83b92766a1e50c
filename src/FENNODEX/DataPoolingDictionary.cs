/*
 * The dictionary holds the data, the set holds the keys that are never dropped, and the linked
 * list orders keys from least to most recently used. AddData and GetData move a key to the end of
 * that order. AddData then drops the oldest keys that are not marked important until the count is
 * back at the maximum.
 */
using System.Collections.Generic;

namespace FENNODEX
{
    /// <summary>
    /// Data by number, kept up to a maximum count. Adding past the maximum drops the entry used
    /// least recently that is not marked important; important entries are never dropped.
    /// </summary>
    public class DataPoolingDictionary<T> where T : class
    {
        private int _maxCount;
        private Dictionary<ulong, T> _dataList = new Dictionary<ulong, T>();
        private HashSet<ulong> _importantKeyList = new HashSet<ulong>();
        // Least recently used first.
        private LinkedList<ulong> _useOrderList = new LinkedList<ulong>();

        public DataPoolingDictionary(int maxCount)
        {
            _maxCount = maxCount;
        }

        public void AddData(ulong key, T data, bool isImportant)
        {
            // An existing key is overwritten.
            _dataList[key] = data;
            if (isImportant)
            {
                _importantKeyList.Add(key);
            }
            else
            {
                // Adding a key again without the flag takes away its important mark.
                _importantKeyList.Remove(key);
            }

            // Moving the new key to the end first means eviction reaches it last, and it is
            // skipped there anyway.
            MarkUsed(key);

            LinkedListNode<ulong> node = _useOrderList.First;
            // With max 2, A marked important and B plain, adding C gives 3 entries; A is skipped
            // and B removed, leaving 2. If every other key is important, the count stays above the
            // maximum.
            while (_dataList.Count > _maxCount && node != null)
            {
                // Taken before removal, because RemoveData unlinks the current node.
                LinkedListNode<ulong> next = node.Next;
                if (_importantKeyList.Contains(node.Value) == false && node.Value != key)
                {
                    RemoveData(node.Value);
                }

                node = next;
            }
        }

        public T GetData(ulong key)
        {
            T data;
            if (_dataList.TryGetValue(key, out data) == false)
            {
                return null;
            }

            // A hit moves the key to the most recent end; a miss changes nothing.
            MarkUsed(key);
            return data;
        }

        public void RemoveData(ulong key)
        {
            _dataList.Remove(key);
            _importantKeyList.Remove(key);
            _useOrderList.Remove(key);
        }

        public void ClearData()
        {
            _dataList.Clear();
            _importantKeyList.Clear();
            _useOrderList.Clear();
        }

        private void MarkUsed(ulong key)
        {
            _useOrderList.Remove(key);
            _useOrderList.AddLast(key);
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// One special (costume) card in a category's list: the card's thumbnail, a lock while it is
    /// not owned and the selected mark; a click hands the item to the list.
    /// </summary>
    public class SpecialListItemBase : MonoBehaviour
    {
        private enum Parts
        {
            kCard = 1,
            kLockObject = 2,
            kSelectedObject = 3,
        }

        private InGameCard _card = null;
        private GameObject _lockObject = null;
        private GameObject _selectedObject = null;

        private int _specialCardTableNo = 0;
        public int specialCardTableNo { get { return _specialCardTableNo; } }

        private bool _isOwned = false;
        public bool isOwned { get { return _isOwned; } }

        private int _specialSlotIndex = -1;
        /// <summary>
        /// The slot an owned special sits in; -1 when it is not owned.
        /// </summary>
        public int specialSlotIndex { get { return _specialSlotIndex; } }

        private Action<SpecialListItemBase> _clickAction = null;
        private bool _isInitialize = false;

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _card = parts[(int)Parts.kCard].GetComponent<InGameCard>();
            _lockObject = parts[(int)Parts.kLockObject];
            _selectedObject = parts[(int)Parts.kSelectedObject];

            _isInitialize = true;
        }

        public void SetData(int specialCardTableNo, bool isOwned, int specialSlotIndex, Action<SpecialListItemBase> clickAction)
        {
            Initialize();

            _specialCardTableNo = specialCardTableNo;
            _isOwned = isOwned;
            _specialSlotIndex = specialSlotIndex;
            _clickAction = clickAction;

            _card.SetDataForTableNo(0, specialCardTableNo, 1, ItemClick);
            _lockObject.SetActive(!isOwned);
        }

        public void SetSelected(bool isSelected)
        {
            Initialize();
            _selectedObject.SetActive(isSelected);
        }

        private void ItemClick()
        {
            if (_clickAction != null)
            {
                _clickAction(this);
            }
        }
    }
}

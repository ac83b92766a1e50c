using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The panel of one special category in the card special popup: the category's special cards
    /// (one list item each, the item slots being the children of the list part), and buttons to
    /// apply the selected special, buy a slot and see the selected special's card info. Picking
    /// an item shows its character through the popup.
    /// </summary>
    public class CardSpecialInfoPopupAddonBase : MonoBehaviour
    {
        public delegate void SpecialInfoDelegate(int cardTableNo, out bool isOwnedSpecial, out int specialSlotIndex);

        private enum Parts
        {
            kSpecialListParent = 1,
            kApplyButton = 2,
            kExtendSlotButton = 3,
            kInfoButton = 4,
        }

        private List<SpecialListItemBase> _specialListItemList = new List<SpecialListItemBase>();
        private UIButton _applyButton = null;
        private UIButton _extendSlotButton = null;

        private Action<int> _changeCharacterAction = null;
        private SpecialInfoDelegate _specialInfoDelegate = null;
        private Action<int, int> _applySpecialAction = null;
        private Action _extendSlotAction = null;
        private Action<CardData> _infoButtonClickAction = null;

        private bool _isSpecialSettingAble = false;
        private CardData _cardData = null;

        private SpecialListItemBase _currentSelectedListItem = null;
        public SpecialListItemBase currentSelectedListItem { get { return _currentSelectedListItem; } }

        public void Initailize()
        {
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);

            SortedDictionary<int, SpecialListItemBase> listItemDictionary = new SortedDictionary<int, SpecialListItemBase>(TREE.GetChildList<SpecialListItemBase>(parts[(int)Parts.kSpecialListParent]));
            _specialListItemList.AddRange(listItemDictionary.Values);

            _applyButton = parts[(int)Parts.kApplyButton].GetComponent<UIButton>();
            EventDelegate.Add(_applyButton.onClick, ApplyButtonClick);

            _extendSlotButton = parts[(int)Parts.kExtendSlotButton].GetComponent<UIButton>();
            EventDelegate.Add(_extendSlotButton.onClick, ExtendSlotButtonClick);

            EventDelegate.Add(parts[(int)Parts.kInfoButton].GetComponent<UIButton>().onClick, InfoButtonClick);
        }

        #region Set Action
        public void SetChangeCharacterAction(Action<int> changeCharacterAction)
        {
            _changeCharacterAction = changeCharacterAction;
        }

        public void SetSpecialInfoDelegate(SpecialInfoDelegate specialInfoDelegate)
        {
            _specialInfoDelegate = specialInfoDelegate;
        }

        public void SetApplySpecialAction(Action<int, int> applySpecialAction)
        {
            _applySpecialAction = applySpecialAction;
        }

        public void SetExtendSlotAction(Action extendSlotAction)
        {
            _extendSlotAction = extendSlotAction;
        }

        public void SetInfoButtonClickAction(Action<CardData> infoButtonClickAction)
        {
            _infoButtonClickAction = infoButtonClickAction;
        }
        #endregion

        /// <summary>
        /// Whether the specials can be applied and slots bought here (the user's own card) or only
        /// looked at.
        /// </summary>
        public void SetSpecialSettingAble(bool isSpecialSettingAble)
        {
            _isSpecialSettingAble = isSpecialSettingAble;
            _extendSlotButton.gameObject.SetActive(_isSpecialSettingAble);
        }

        /// <summary>
        /// Fills the items with the category's special cards, each marked owned or not by the
        /// popup, hides the items left over and selects the special the card wears, else the
        /// first.
        /// </summary>
        public void SetData(TableCustomDataManager.CardSpecialData.SpecialData specialData, TableCustomDataManager.CardSpecialData.DetailSpecialData detailSpecialData, CardData cardData)
        {
            _cardData = cardData;
            _currentSelectedListItem = null;

            List<TableCustomDataManager.CardSpecialData.DetailSpecialCardData> specialCardDataList = detailSpecialData.detailSpecialCardDataList;
            for (int i = 0; i < _specialListItemList.Count; ++i)
            {
                SpecialListItemBase listItem = _specialListItemList[i];
                bool hasSpecial = i < specialCardDataList.Count;
                listItem.gameObject.SetActive(hasSpecial);
                if (hasSpecial == false)
                {
                    continue;
                }

                int specialCardTableNo = specialCardDataList[i].specialCardTableNo;
                bool isOwnedSpecial = false;
                int specialSlotIndex = -1;
                if (_specialInfoDelegate != null)
                {
                    _specialInfoDelegate(specialCardTableNo, out isOwnedSpecial, out specialSlotIndex);
                }

                listItem.SetData(specialCardTableNo, isOwnedSpecial, specialSlotIndex, ListItemClick);
                if (_currentSelectedListItem == null || specialCardTableNo == cardData.tableNo)
                {
                    _currentSelectedListItem = listItem;
                }
            }

            RefreshSelected();
        }

        private void ListItemClick(SpecialListItemBase listItem)
        {
            _currentSelectedListItem = listItem;
            RefreshSelected();

            if (_changeCharacterAction != null)
            {
                _changeCharacterAction(listItem.specialCardTableNo);
            }
        }

        private void RefreshSelected()
        {
            for (int i = 0; i < _specialListItemList.Count; ++i)
            {
                _specialListItemList[i].SetSelected(_specialListItemList[i] == _currentSelectedListItem);
            }

            // Only an owned special that the card does not already wear can be applied.
            bool isApplyAble = _isSpecialSettingAble && _currentSelectedListItem != null && _currentSelectedListItem.isOwned
                && _currentSelectedListItem.specialCardTableNo != _cardData.tableNo;
            _applyButton.gameObject.SetActive(isApplyAble);
        }

        private void ApplyButtonClick()
        {
            if (_applySpecialAction == null || _currentSelectedListItem == null || _currentSelectedListItem.isOwned == false)
            {
                return;
            }

            _applySpecialAction(_currentSelectedListItem.specialCardTableNo, _currentSelectedListItem.specialSlotIndex);
        }

        private void ExtendSlotButtonClick()
        {
            if (_extendSlotAction != null)
            {
                _extendSlotAction();
            }
        }

        /// <summary>
        /// The card info shows the card as it would be with the selected special.
        /// </summary>
        private void InfoButtonClick()
        {
            if (_infoButtonClickAction == null || _currentSelectedListItem == null)
            {
                return;
            }

            _infoButtonClickAction(new CardData(_cardData.cardNo, _currentSelectedListItem.specialCardTableNo, _cardData.level, _cardData.quantity, _cardData.slotCount));
        }
    }
}

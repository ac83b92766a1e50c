/*
 * The control reads its two numbered parts once in Initialize, which must run before any other
 * call. SetData fills the list items from a value-to-text map, reusing items and cloning the first
 * when more are needed. The list opens and closes through the chosen-text button, and SelectItem
 * closes it, updates that button's label and reports the value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A drop-down choice. Part SELECTED_PART is the button showing the chosen text, which opens
    /// and closes the list; part LIST_PART holds the list, one item (a UIButton with a UILabel) a
    /// choice, made from its first item as needed. Choosing an item closes the list and passes
    /// the item's value to the select action.
    /// </summary>
    public class ChoiceList : MonoBehaviour
    {
        private const int SELECTED_PART = 1;
        private const int LIST_PART = 2;

        private UIButton _selectedButton = null;
        private UILabel _selectedLabel = null;
        private GameObject _listObject = null;
        private List<UIButton> _itemList = new List<UIButton>();
        private Action<int> _itemSelectAction = null;

        public void Initialize()
        {
            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);

            _selectedButton = TREE.GetPart<UIButton>(parts, SELECTED_PART);
            // Searches inactive children too, so the label is found while hidden.
            _selectedLabel = parts[SELECTED_PART].GetComponentInChildren<UILabel>(true);
            EventDelegate.Add(_selectedButton.onClick, ToggleList);

            _listObject = parts[LIST_PART];
            // Inactive items are included. At least one item must be present, as SetData clones
            // item 0 when it needs more.
            _itemList.AddRange(_listObject.GetComponentsInChildren<UIButton>(true));
            // The list starts closed until the chosen-text button is pressed.
            _listObject.SetActive(false);
        }

        public void SetItemSelectAction(Action<int> itemSelectAction)
        {
            _itemSelectAction = itemSelectAction;
        }

        public void SetEnable(bool isEnable)
        {
            _selectedButton.isEnabled = isEnable;
            // Disabling also closes an open list, so no item can be picked while the control is
            // off.
            if (isEnable == false)
            {
                _listObject.SetActive(false);
            }
        }

        public void SetData(Dictionary<int, string> valueList, int selectedValue)
        {
            string selectedText;
            // If selectedValue is not a key, the label keeps whatever text it had before.
            if (valueList.TryGetValue(selectedValue, out selectedText))
            {
                _selectedLabel.text = selectedText;
            }

            int index = 0;
            foreach (KeyValuePair<int, string> pair in valueList)
            {
                if (_itemList.Count <= index)
                {
                    // New items are clones of the first, placed under the list object.
                    _itemList.Add(Instantiate(_itemList[0].gameObject, _listObject.transform).GetComponent<UIButton>());
                }

                UIButton item = _itemList[index];
                int value = pair.Key;
                item.gameObject.SetActive(true);
                item.GetComponentInChildren<UILabel>(true).text = pair.Value;
                // Reused items carry the handler from an earlier SetData, which is cleared so one
                // click selects only the current value.
                item.onClick.Clear();
                EventDelegate.Add(item.onClick, () => SelectItem(value, pair.Value));
                index++;
            }

            // With 3 values and 5 items, items 0 to 2 show the values and items 3 and 4 are hidden
            // here.
            for (; index < _itemList.Count; index++)
            {
                _itemList[index].gameObject.SetActive(false);
            }
        }

        private void ToggleList()
        {
            _listObject.SetActive(_listObject.activeSelf == false);
        }

        private void SelectItem(int value, string text)
        {
            _listObject.SetActive(false);
            _selectedLabel.text = text;
            if (_itemSelectAction != null)
            {
                _itemSelectAction(value);
            }
        }
    }
}

/*
 * The tab finds its label and selected mark among its numbered children once, on the first SetData
 * or SetSelected call, so either may come first. SetData stores the index and the action that a
 * later click hands back, and the popup sets the mark through SetSelected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A category tab of the card special popup: its name and selected mark; a click hands the
    /// category's index to the popup.
    /// </summary>
    public class CardSpecialInfoPopupCategoryButton : MonoBehaviour
    {
        private enum Parts
        {
            kNameLabel = 1,
            kSelectedObject = 2,
        }

        private UILabel _nameLabel = null;
        private GameObject _selectedObject = null;

        /// <summary>
        /// Stays -1 until SetData; a click before then does nothing, because the action is still
        /// null.
        /// </summary>
        private int _categoryIndex = -1;
        private Action<int> _selectAction = null;
        private bool _isInitialize = false;

        /// <summary>
        /// The flag keeps the click handler from being added twice, which would run the action
        /// twice per click.
        /// </summary>
        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _nameLabel = parts[(int)Parts.kNameLabel].GetComponent<UILabel>();
            _selectedObject = parts[(int)Parts.kSelectedObject];
            // The button is on this object itself, not on one of its numbered parts.
            EventDelegate.Add(GetComponent<UIButton>().onClick, ButtonClick);

            _isInitialize = true;
        }

        public void SetData(int categoryIndex, string categoryName, Action<int> selectAction)
        {
            Initialize();

            _categoryIndex = categoryIndex;
            _nameLabel.text = categoryName;
            _selectAction = selectAction;
        }

        public void SetSelected(bool isSelected)
        {
            Initialize();
            _selectedObject.SetActive(isSelected);
        }

        private void ButtonClick()
        {
            if (_selectAction != null)
            {
                _selectAction(_categoryIndex);
            }
        }
    }
}

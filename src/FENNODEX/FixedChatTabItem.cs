/*
 * Builds a chat tab from its prefab, binds its title label and selected mark by child index, and
 * forwards button clicks to a callback with the tab's order. Use CreatePrefab to make one, since
 * it runs Initialize before SetItem can touch the label.
 */
using System;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A tab of the preset chat popup: the tab's title, a mark while it is the chosen tab, and a
    /// click that reports the tab's order.
    /// </summary>
    public class FixedChatTabItem : MonoBehaviour
    {
        private const string PREFAB_PATH = "ChattingItem/FixedChatTabItem";

        private enum Parts
        {
            kTitleLabel = 1,
            kSelectedObject = 2,
        }

        private UILabel _titleLabel = null;
        private GameObject _selectedObject = null;

        private int _tabOrder = 0;
        public int tabOrder { get { return _tabOrder; } }

        private Action<int> _clickAction = null;

        public static FixedChatTabItem CreatePrefab(Transform parent)
        {
            FixedChatTabItem item = ResourceLoader.CreatePrefab(PREFAB_PATH, parent).GetComponent<FixedChatTabItem>();
            item.Initialize();
            return item;
        }

        private void Initialize()
        {
            // Parts values are indexes into the child list, so the prefab's child order must match
            // them.
            var parts = TREE.GetChildList<GameObject>(gameObject);
            _titleLabel = parts[(int)Parts.kTitleLabel].GetComponent<UILabel>();
            _selectedObject = parts[(int)Parts.kSelectedObject];
            // The click is hooked once here; SetItem only swaps the callback, so reusing an item
            // does not stack handlers.
            EventDelegate.Add(GetComponent<UIButton>().onClick, Click);
        }

        public void SetItem(int tabOrder_, string title, Action<int> clickAction)
        {
            _tabOrder = tabOrder_;
            _titleLabel.text = title;
            _clickAction = clickAction;
        }

        public void SelectTab(bool isSelected)
        {
            _selectedObject.SetActive(isSelected);
        }

        private void Click()
        {
            // Before SetItem a click does nothing.
            if (_clickAction != null)
            {
                _clickAction(_tabOrder);
            }
        }
    }
}

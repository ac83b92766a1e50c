/*
 * Builds a preset chat line from its prefab and binds its text label by child index. On a button
 * click it passes the line's chat number to the callback given in SetItem.
 */
using System;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A line of the preset chat popup: the line's text, and a click that reports its number.
    /// </summary>
    public class FixedChatTextItem : MonoBehaviour
    {
        private const string PREFAB_PATH = "ChattingItem/FixedChatTextItem";

        private enum Parts
        {
            kTextLabel = 1,
        }

        private UILabel _textLabel = null;

        private int _chatNo = 0;
        private Action<int> _clickAction = null;

        public static FixedChatTextItem CreatePrefab(Transform parent)
        {
            FixedChatTextItem item = ResourceLoader.CreatePrefab(PREFAB_PATH, parent).GetComponent<FixedChatTextItem>();
            item.Initialize();
            return item;
        }

        private void Initialize()
        {
            // Index kTextLabel of the UILabel child list must be the text label, so the prefab's
            // child order matters.
            _textLabel = TREE.GetChildList<UILabel>(gameObject)[(int)Parts.kTextLabel];
            EventDelegate.Add(GetComponent<UIButton>().onClick, Click);
        }

        /// <summary>
        /// Can be called again on the same item; the click hooked at creation then reports the new
        /// number.
        /// </summary>
        public void SetItem(int chatNo, string text, Action<int> clickAction)
        {
            _chatNo = chatNo;
            _textLabel.text = text;
            _clickAction = clickAction;
        }

        private void Click()
        {
            if (_clickAction != null)
            {
                _clickAction(_chatNo);
            }
        }
    }
}

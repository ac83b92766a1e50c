/*
 * Shows one hall of fame entry and reports taps on it. On first use, Initialize hooks the item's
 * button click and finds its widgets among the children by part number. SetData then fills or
 * hides the item, and ListItemClick passes the shown kingdom's number to the action given to
 * SetListItemClickAction. Either public method may be called first, since both run Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// One of the hall of fame's top slots: the kingdom that topped the most seasons in slot 0,
    /// the next in slot 1, and so on, with a medal, its mark and name and how many seasons it
    /// topped. A tap reports the kingdom's number.
    /// </summary>
    public class HallOfFameTopRankKingdomInfoListItem : MonoBehaviour
    {
        // Medals by slot, as KingdomTopRankKingdomInfoItem has them by rank.
        private static readonly Dictionary<int, string> TOP_RANK_MARK_IMAGE_NAME = new Dictionary<int, string>()
        {
            {0, "gold_medal_icon"},
            {1, "silver_icon"},
            {2, "copper_icon"}
        };

        /// <summary>
        /// Each value is a key into the child list that TREE.GetChildList returns for this object,
        /// so the numbers must match the item's children.
        /// </summary>
        private enum Parts
        {
            kRankMarkSprite = 1,
            kKingdomMarkParent = 2,
            kKingdomNameLabel = 3,
            kTopRankCountLabel = 4,
        }

        private UISprite _rankMarkSprite = null;
        private KingdomMarkItem _kingdomMarkItem = null;
        private UILabel _kingdomNameLabel = null;
        private UILabel _topRankCountLabel = null;

        private bool _isInitialize = false;
        private KingdomTopRankCountData _kingdomTopRankCountData = null;
        private Action<ulong> _listItemClickAction = null;

        private void Initialize()
        {
            // Both public methods call this, and the guard keeps ListItemClick from being added to
            // onClick more than once.
            if (_isInitialize)
            {
                return;
            }

            EventDelegate.Add(GetComponent<UIButton>().onClick, ListItemClick);

            var parts = TREE.GetChildList<GameObject>(gameObject);
            _rankMarkSprite = parts[(int)Parts.kRankMarkSprite].GetComponent<UISprite>();
            _kingdomMarkItem = parts[(int)Parts.kKingdomMarkParent].GetComponentInChildren<KingdomMarkItem>();
            _kingdomNameLabel = parts[(int)Parts.kKingdomNameLabel].GetComponent<UILabel>();
            _topRankCountLabel = parts[(int)Parts.kTopRankCountLabel].GetComponent<UILabel>();

            _isInitialize = true;
        }

        /// <summary>
        /// Null hides the slot.
        /// </summary>
        public void SetData(KingdomTopRankCountData kingdomTopRankCountData, int index)
        {
            Initialize();

            _kingdomTopRankCountData = kingdomTopRankCountData;
            // A null entry also stays stored, so a later tap on the hidden item does nothing.
            gameObject.SetActive(_kingdomTopRankCountData != null);
            if (_kingdomTopRankCountData == null)
            {
                return;
            }

            // Only indexes 0 to 2 get a medal: index 1 shows "silver_icon", while index 3 and
            // beyond hide the sprite and keep its old name.
            _rankMarkSprite.gameObject.SetActive(TOP_RANK_MARK_IMAGE_NAME.ContainsKey(index));
            if (TOP_RANK_MARK_IMAGE_NAME.ContainsKey(index))
            {
                _rankMarkSprite.spriteName = TOP_RANK_MARK_IMAGE_NAME[index];
            }

            _kingdomMarkItem.SetData(_kingdomTopRankCountData.kingdomMarkTableNoDictionary);
            _kingdomNameLabel.text = _kingdomTopRankCountData.kingdomName;
            _topRankCountLabel.text = _kingdomTopRankCountData.topRankCount.ToString();
        }

        public void SetListItemClickAction(Action<ulong> action)
        {
            Initialize();
            _listItemClickAction = action;
        }

        private void ListItemClick()
        {
            // A tap before SetData, after a null entry, or with no action set is ignored.
            if (_listItemClickAction != null && _kingdomTopRankCountData != null)
            {
                _listItemClickAction(_kingdomTopRankCountData.kingdomNo);
            }
        }
    }
}

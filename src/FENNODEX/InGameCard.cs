/*
 * Fills a card view from its card's table data and connects its button to the holder's callback;
 * the cost and gauge parts can later be shown or hidden separately.
 */
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A card shown in the hand, a card list or a popup: its picture and mana cost, and a click
    /// that the holder chooses. Parts: 1 picture, 2 cost, 3 progress (draw gauge).
    /// </summary>
    public class InGameCard : MonoBehaviour
    {
        /// <summary>
        /// The values are the child keys that TREE.GetChildList returns for the card object.
        /// </summary>
        private enum Parts
        {
            Thumbnail = 1,
            Cost = 2,
            ProgressParent = 3,
        }

        private CardData _cardData;

        public CardData cardData { get { return _cardData; } }

        /// <summary>
        /// Each part is optional and skipped when missing. The button's handlers are cleared first,
        /// so a reused card never keeps an earlier holder's click, and a null onClick leaves it
        /// with none.
        /// </summary>
        public void SetData(CardData cardData_, EventDelegate.Callback onClick)
        {
            _cardData = cardData_;

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            GameObject part;
            TableCardData tableCardData = _cardData.cardTableData;
            if (parts.TryGetValue((int)Parts.Thumbnail, out part) && part.GetComponent<UISprite>() != null)
            {
                part.GetComponent<UISprite>().spriteName = tableCardData.thumbnailResourceName;
            }

            if (parts.TryGetValue((int)Parts.Cost, out part) && part.GetComponentInChildren<UILabel>() != null)
            {
                part.GetComponentInChildren<UILabel>().text = tableCardData.summonCost.ToString();
            }

            UIButton button = GetComponent<UIButton>();
            if (button != null)
            {
                button.onClick.Clear();
                if (onClick != null)
                {
                    EventDelegate.Add(button.onClick, onClick);
                }
            }
        }

        public void SetDataForTableNo(ulong cardNo, int tableNo, int level, EventDelegate.Callback onClick = null)
        {
            SetData(new CardData(cardNo, tableNo, level, 1, 0), onClick);
        }

        public void SetCostActive(bool isActive)
        {
            SetPartActive(Parts.Cost, isActive);
        }

        public void SetProgressParentActive(bool isActive)
        {
            SetPartActive(Parts.ProgressParent, isActive);
        }

        /// <summary>
        /// Reads the child list again on each call; a card without that part is left unchanged.
        /// </summary>
        private void SetPartActive(Parts partNo, bool isActive)
        {
            GameObject part;
            if (TREE.GetChildList<GameObject>(gameObject).TryGetValue((int)partNo, out part))
            {
                part.SetActive(isActive);
            }
        }
    }
}

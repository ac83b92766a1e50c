using System;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// All the cards of the player's kingdom, in a grid. The view that opens it can ask to be told
    /// when it closes.
    /// </summary>
    public class KingdomCardListView : ContentsUIBase
    {
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";

        private enum Parts
        {
            kCardGrid = 1,

            kBackButton = 99
        }

        private UIGrid _cardGrid = null;
        private List<KingdomCardInfoItem> _kingdomCardInfoItemList = new List<KingdomCardInfoItem>();

        private Action _closeAction = null;

        protected override void OnInitialize()
        {
            _cardGrid = parts[(int)Parts.kCardGrid].GetComponent<UIGrid>();

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);
        }

        /// <summary>
        /// Opens the view; closeAction runs once, when it closes.
        /// </summary>
        public void SetHistoryDataWithOpen(Action closeAction)
        {
            _closeAction = closeAction;
            OpenView();
        }

        public override void OpenView()
        {
            base.OpenView();
            SetCardList();
        }

        public override void CloseView()
        {
            base.CloseView();

            Action closeAction = _closeAction;
            _closeAction = null;
            if (closeAction != null)
            {
                closeAction();
            }
        }

        /// <summary>
        /// Reuses the tiles made before, makes more when the kingdom has more cards, and hides the
        /// ones left over.
        /// </summary>
        private void SetCardList()
        {
            KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
            List<CardData> cardDataList = kingdomData == null ? new List<CardData>() : new List<CardData>(kingdomData.kingdomCardDataDictionary.Values);

            for (int i = _kingdomCardInfoItemList.Count; i < cardDataList.Count; ++i)
            {
                KingdomCardInfoItem item = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, _cardGrid.transform, false).GetComponent<KingdomCardInfoItem>();
                item.Initialize();
                _kingdomCardInfoItemList.Add(item);
            }

            for (int i = 0; i < _kingdomCardInfoItemList.Count; ++i)
            {
                bool hasCard = i < cardDataList.Count;
                _kingdomCardInfoItemList[i].gameObject.SetActive(hasCard);
                if (hasCard)
                {
                    _kingdomCardInfoItemList[i].SetData(cardDataList[i], KingdomCardInfoItem.CardInfoItemType.kKingdomInfo);
                }
            }

            _cardGrid.Reposition();
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}

using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The king's setting of the kingdom's deck, opened from the kingdom's battle info in the deck
    /// setting time: the deck's cards over the kingdom's other cards, the most liked first. A card
    /// tapped and then a slot of the deck tapped put the card into that slot; the change is sent to
    /// the game server, whose reply is kept as the kingdom.
    /// </summary>
    public class KingdomDeckSettingView : ContentsUIBase
    {
        private const string CARD_INFO_ITEM = "ListItem/DeckCardInfoForKingdom";

        private enum Parts
        {
            kDeckGrid = 1,
            kCardGrid = 2,

            kBackButton = 99
        }

        private UIGrid _deckGrid = null;
        private UIGrid _cardGrid = null;
        private List<KingdomCardInfoItem> _deckItemList = new List<KingdomCardInfoItem>();
        private List<KingdomCardInfoItem> _cardItemList = new List<KingdomCardInfoItem>();

        private SortCardData _sortCardData = new SortCardData();

        private KingdomData _kingdomData = null;
        // The card tapped last; the deck slot tapped next takes it.
        private CardData _selectedCardData = null;

        protected override void OnInitialize()
        {
            _deckGrid = parts[(int)Parts.kDeckGrid].GetComponent<UIGrid>();
            _cardGrid = parts[(int)Parts.kCardGrid].GetComponent<UIGrid>();

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);

            _sortCardData.SetCardSortingType(CardSortingType.kSortByKingdomCardLike);
        }

        /// <summary>
        /// Shows the player's kingdom as the battle info view has fetched it.
        /// </summary>
        public override void OpenView()
        {
            base.OpenView();

            _kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
            SetUI();
        }

        private void SetUI()
        {
            _selectedCardData = null;

            List<CardData> deckCardList = new List<CardData>();
            KingdomDeckData deckData = _kingdomData.kingdomDeckDataDictionary[(int)KingdomDeckNo.kDeck_01];
            for (int i = 0; i < deckData.cardUnitNoList.Count; ++i)
            {
                deckCardList.Add(_kingdomData.GetKingdomCardData(deckData.cardUnitNoList[i]));
            }

            List<CardData> cardList = new List<CardData>();
            foreach (CardData cardData in _kingdomData.kingdomCardDataDictionary.Values)
            {
                if (deckCardList.Contains(cardData) == false)
                {
                    cardList.Add(cardData);
                }
            }
            cardList.Sort(_sortCardData);

            SetItems(_deckGrid, _deckItemList, deckCardList, DeckSlotClick);
            SetItems(_cardGrid, _cardItemList, cardList, CardSlotClick);
        }

        /// <summary>
        /// Reuses the tiles made before, makes more when there are more cards, and hides the ones
        /// left over.
        /// </summary>
        private void SetItems(UIGrid grid, List<KingdomCardInfoItem> itemList, List<CardData> cardDataList, EventDelegate.Callback slotClick)
        {
            for (int i = itemList.Count; i < cardDataList.Count; ++i)
            {
                KingdomCardInfoItem item = ResourceLoader.CreatePrefab(CARD_INFO_ITEM, grid.transform, false).GetComponent<KingdomCardInfoItem>();
                item.Initialize();
                item.SetSlotEventDelegate(new EventDelegate(slotClick));
                itemList.Add(item);
            }

            for (int i = 0; i < itemList.Count; ++i)
            {
                bool hasCard = i < cardDataList.Count;
                itemList[i].gameObject.SetActive(hasCard);
                if (hasCard)
                {
                    itemList[i].SetData(cardDataList[i], KingdomCardInfoItem.CardInfoItemType.kKingdomInfo);
                }
            }

            grid.Reposition();
        }

        private void CardSlotClick()
        {
            _selectedCardData = CardInfoItem.current.cardData;
        }

        private void DeckSlotClick()
        {
            if (_selectedCardData == null)
            {
                return;
            }

            int cardIdx = _deckItemList.IndexOf(CardInfoItem.current as KingdomCardInfoItem);
            GSingleton<GameInfoNetManager>.instance.RequestKingdomDeckChange(_kingdomData.kingdomNo, (int)KingdomDeckNo.kDeck_01, cardIdx, _selectedCardData.cardNo, SetUI);
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}

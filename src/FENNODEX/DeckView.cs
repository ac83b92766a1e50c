using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The player's decks: the selected deck's cards over the player's other cards and the cards
    /// still to be found, sorted by the chosen key. A deck's tab makes it the selected deck; a
    /// card's use button and then a slot of the deck put the card into that slot. Both are sent to
    /// the game server, which answers with the decks to keep. A card's info or upgrade button
    /// opens its card popup. The deck's name is kept on this device, where the matching screen
    /// reads it.
    /// </summary>
    public class DeckView : ContentsUIBase
    {
        private const string DECK_CARD_INFO = "ListItem/DeckCardInfo";

        private enum Parts
        {
            kDeckTabParent = 1,
            kDeckNameInput = 2,
            kDeckGrid = 3,
            kCardGrid = 4,
            kSortButton = 5,

            kBackButton = 99
        }

        private UIInput _deckNameInput = null;
        private UIGrid _deckGrid = null;
        private UIGrid _cardGrid = null;
        private List<DeckInfoItem> _deckItemList = new List<DeckInfoItem>();
        private List<DeckInfoItem> _cardItemList = new List<DeckInfoItem>();

        private SortCardData _sortCardData = new SortCardData();
        private CardSortingType _cardSortingType = CardSortingType.kSortByShow;

        private DeckInfoItem _selectedItem = null;
        // The card whose use button was pressed; the deck slot tapped next takes it.
        private CardData _useCardData = null;

        private TableInitTableData _initTableData = null;

        private int selectedDeckNo { get { return GSingleton<StorageUser>.instance.userData.privateUserData.selectedDeckNo; } }

        protected override void OnInitialize()
        {
            // Each tab's number is the number of the deck it selects.
            foreach (KeyValuePair<int, UIButton> deckTab in TREE.GetChildList<UIButton>(parts[(int)Parts.kDeckTabParent]))
            {
                int deckNo = deckTab.Key;
                EventDelegate.Add(deckTab.Value.onClick, () => DeckTabClick(deckNo));
            }

            _deckNameInput = parts[(int)Parts.kDeckNameInput].GetComponent<UIInput>();
            EventDelegate.Add(_deckNameInput.onSubmit, DeckNameSubmit);

            _deckGrid = parts[(int)Parts.kDeckGrid].GetComponent<UIGrid>();
            _cardGrid = parts[(int)Parts.kCardGrid].GetComponent<UIGrid>();

            EventDelegate.Add(parts[(int)Parts.kSortButton].GetComponent<UIButton>().onClick, SortButtonClick);

            UIButton backButton = parts[(int)Parts.kBackButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(backButton.onClick, BackButtonClick);

            _sortCardData.SetCardSortingType(_cardSortingType);
            _initTableData = TableInitTable.GetData(1);
        }

        public override void OpenView()
        {
            base.OpenView();

            SetUI();

            // The lobby opens this view at the tutorial's deck steps and leaves them to it.
            if (MonoSingleton<TutorialProcessInfo>.instance.IsInclusiveValue(621, 609) == true)
            {
                MonoSingleton<TutorialProcessInfo>.instance.StartTutorial(MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo, null);
            }
        }

        private void SetUI()
        {
            DeselectItem();
            _useCardData = null;

            SetDeckNameUI();

            List<CardData> deckCardList = new List<CardData>();
            OutGameDeckData deckData = GSingleton<StorageUser>.instance.GetDeckData(selectedDeckNo);
            if (deckData != null)
            {
                for (int i = 0; i < deckData.cardUnitNoList.Count; ++i)
                {
                    deckCardList.Add(GSingleton<StorageUser>.instance.GetCardData(deckData.cardUnitNoList[i]));
                }
            }

            for (int i = 0; i < deckCardList.Count; ++i)
            {
                GetItem(_deckGrid, _deckItemList, i, DeckSlotClick).SetData(deckCardList[i], DeckInfoItem.CardInfoItemType.kDeck, i);
            }
            HideItems(_deckItemList, deckCardList.Count);
            _deckGrid.Reposition();

            // The player's cards that are not in the deck, then the open cards of the card table
            // the player has not found yet; closed cards are not shown.
            List<CardData> ownedCardList = new List<CardData>();
            System.Collections.IDictionaryEnumerator cardEnumerator = GSingleton<StorageUser>.instance.GetAllCardListEnumerator();
            while (cardEnumerator.MoveNext())
            {
                CardData cardData = (CardData)cardEnumerator.Value;
                if (deckCardList.Contains(cardData) == false)
                {
                    ownedCardList.Add(cardData);
                }
            }
            ownedCardList.Sort(_sortCardData);

            List<CardData> findableCardList = new List<CardData>();
            foreach (TableCardData cardTableData in TableCard.GetSheet().Values)
            {
                if (cardTableData.cardPublicType != CardPublicType.Close && GSingleton<StorageUser>.instance.GetCardDataByOriginTableNo(cardTableData.no) == null)
                {
                    findableCardList.Add(new CardData(0, cardTableData.no, 1, 0, 0));
                }
            }
            findableCardList.Sort(_sortCardData);

            for (int i = 0; i < ownedCardList.Count; ++i)
            {
                GetItem(_cardGrid, _cardItemList, i, CardSlotClick).SetData(ownedCardList[i], DeckInfoItem.CardInfoItemType.kOwned, i);
            }

            for (int i = 0; i < findableCardList.Count; ++i)
            {
                DeckInfoItem.CardInfoItemType itemType = (findableCardList[i].cardTableData.cardPublicType == CardPublicType.Prearranged) ? DeckInfoItem.CardInfoItemType.kPrearranged : DeckInfoItem.CardInfoItemType.kFindable;
                GetItem(_cardGrid, _cardItemList, ownedCardList.Count + i, CardSlotClick).SetData(findableCardList[i], itemType, ownedCardList.Count + i);
            }
            HideItems(_cardItemList, ownedCardList.Count + findableCardList.Count);
            _cardGrid.Reposition();
        }

        /// <summary>
        /// A name the player gave the deck, or the deck's default name.
        /// </summary>
        private void SetDeckNameUI()
        {
            string deckName = EncryptedPlayerPrefs.GetString(PJConst.DECK_NAME_PREFIX + selectedDeckNo);
            if (string.IsNullOrEmpty(deckName))
            {
                deckName = string.Format(TableUIString.GetUIString(741), selectedDeckNo);
            }

            _deckNameInput.value = deckName;
        }

        /// <summary>
        /// The tile at the index in the list, made when the list is shorter.
        /// </summary>
        private DeckInfoItem GetItem(UIGrid grid, List<DeckInfoItem> itemList, int index, EventDelegate.Callback slotClick)
        {
            if (index >= itemList.Count)
            {
                DeckInfoItem deckInfoItem = ResourceLoader.CreatePrefab(DECK_CARD_INFO, grid.transform, false).GetComponent<DeckInfoItem>();
                deckInfoItem.Initialize();
                deckInfoItem.SetInfoButtonClickAction(CardInfoButtonClick);
                deckInfoItem.SetDeckSettingButtonClickAction(UseButtonClick);
                deckInfoItem.SetSlotEventDelegate(new EventDelegate(slotClick));
                itemList.Add(deckInfoItem);
            }

            itemList[index].gameObject.SetActive(true);
            return itemList[index];
        }

        private void HideItems(List<DeckInfoItem> itemList, int shownCount)
        {
            for (int i = shownCount; i < itemList.Count; ++i)
            {
                itemList[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Tapping the selected tile again deselects it; tapping another moves the selection.
        /// </summary>
        private void SelectItem(DeckInfoItem deckInfoItem)
        {
            DeckInfoItem previousItem = _selectedItem;
            DeselectItem();

            if (previousItem != deckInfoItem)
            {
                _selectedItem = deckInfoItem;
                _selectedItem.SelectSlot(true);
            }
        }

        private void DeselectItem()
        {
            if (_selectedItem == null)
            {
                return;
            }

            _selectedItem.SelectSlot(false);
            _selectedItem = null;
        }

        private void CardSlotClick()
        {
            _useCardData = null;
            SelectItem(DeckInfoItem.current);
        }

        private void DeckSlotClick()
        {
            if (_useCardData == null)
            {
                SelectItem(DeckInfoItem.current);
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestDeckChange(selectedDeckNo, DeckInfoItem.current.slotIndex, _useCardData.cardNo, SetUI);
        }

        private void UseButtonClick(CardData cardData)
        {
            DeselectItem();
            _useCardData = cardData;
        }

        /// <summary>
        /// The card's popup shows its upgrade; the tiles are drawn again when it closes, as the
        /// card may have gone up a level.
        /// </summary>
        private void CardInfoButtonClick(CardData cardData, DeckInfoItem.CardInfoItemType itemType, bool isSpecialOpen)
        {
            if (isSpecialOpen)
            {
                CardSpecialInfoPopupBase specialInfoPopup = PopupBase.GetPopup<CardSpecialInfoPopupBase>(UIPopupNo.kUserCardSpecialInfoPopup);
                specialInfoPopup.OpenPopup(true, false, true);
                specialInfoPopup.SetData(cardData);
                return;
            }

            UserCardInfoPopup userCardInfoPopup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopup);
            userCardInfoPopup.OpenPopup(true, false);
            userCardInfoPopup.SetData(cardData, itemType);
            userCardInfoPopup.SetCloseAfterFunc(SetUI);
        }

        private void DeckTabClick(int deckNo)
        {
            GSingleton<GameInfoNetManager>.instance.RequestDeckSelect(deckNo, SetUI);
        }

        /// <summary>
        /// A name within the init table's deck name limits is kept for the selected deck; any
        /// other gives the shown name back.
        /// </summary>
        private void DeckNameSubmit()
        {
            string deckName = _deckNameInput.value;
            if (deckName.Length < _initTableData.deckNameLimitMin || deckName.Length > _initTableData.deckNameLimitMax)
            {
                SetDeckNameUI();
                return;
            }

            EncryptedPlayerPrefs.SetString(PJConst.DECK_NAME_PREFIX + selectedDeckNo, deckName);
        }

        /// <summary>
        /// Goes through the sort keys from kSortByShow to kSortByIP and round again.
        /// </summary>
        private void SortButtonClick()
        {
            _cardSortingType = (_cardSortingType >= CardSortingType.kSortByIP) ? CardSortingType.kSortByShow : _cardSortingType + 1;
            _sortCardData.SetCardSortingType(_cardSortingType);
            SetUI();
        }

        private void BackButtonClick()
        {
            MonoSingleton<BackButton>.instance.RunBackButton();
        }
    }
}

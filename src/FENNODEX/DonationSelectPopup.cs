/*
 * Lists the player's cards that can be donated, sorted by rarity, together with the current tier's
 * donation request read from the tables. OpenPopup refreshes the list and then springs the scroll
 * view back to its first line. RefreshPopup fills a reused card list, sorts it and passes it to
 * SetCards, which recycles pooled DeckInfoItem slots. Tapping a slot selects it and scrolls so
 * that card is inside the view. The info button opens a card info popup, and the donation button
 * closes this popup and hands the card to the action given through SetDonationAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;


namespace FENNODEX
{
	public class DonationSelectPopup : PopupBase
	{
		private enum CardListParts
		{
			Grid = 1
		}

		private enum Parts
		{
			CardListParent = 1,
			RequestTierLabel,
			RequestTierCardQtyLabel
		}

		#region Constants
		/// <summary>
		/// Extra margin subtracted when a card below the bottom edge is scrolled into view, so it
		/// stops that far above the bottom.
		/// </summary>
		private const float CARD_BUTTON_SIZE = 100.0f;
		private const string DECK_INFO_PREFAB_PATH = "ListItem/DeckCardInfo";
		#endregion

		private Transform _cardListParent;
		private UILabel _requestTier;
		private UILabel _requestTierCardQty;
		private UIGrid _deckParentGrid;
		
		private SpringPanel _springPanel;	
		private DeckInfoItem _currentSelectItem;

		private List<CardData> _deckCardDataList = new List<CardData>();
		private List<DeckInfoItem> _cardPrefabList = new List<DeckInfoItem>();

		private UIScrollView _scrollView;
		private UIPanel _scrollPanel;
		/// <summary>
		/// Local y of the list parent at initialization, the scroll offset at which the first row
		/// sits at the top; SelectCardItem measures scroll positions relative to it.
		/// </summary>
		private float _firstLinePosY;
		private float _scrollHeight;
		private int _gridCount;

		private Action<CardData> _donationAction;

		private SortCardData _sortCardData = null;

		protected override void OnInitialize()
		{
			// The parts array is indexed directly by the Parts values 1 to 3.
			_cardListParent = parts[(int)Parts.CardListParent].transform;
			_requestTier = parts[(int)Parts.RequestTierLabel].GetComponent<UILabel>();
			_requestTierCardQty = parts[(int)Parts.RequestTierCardQtyLabel].GetComponent<UILabel>();

			Dictionary<int, GameObject> childList = TREE.GetChildList<GameObject>(_cardListParent.gameObject);
			_deckParentGrid = childList[(int)CardListParts.Grid].GetComponent<UIGrid>();

			_scrollView = _cardListParent.GetComponent<UIScrollView>();
			_scrollPanel = _cardListParent.GetComponent<UIPanel>();
			_firstLinePosY = _cardListParent.transform.localPosition.y;
			_scrollHeight = _firstLinePosY + _scrollPanel.GetViewSize().y;
	
			// Added on demand so that OpenPopup and SelectCardItem can always assign a spring
			// target.
			_springPanel = _scrollView.GetComponent<SpringPanel>();
			if(_springPanel == null)
			{
				_springPanel = _scrollView.gameObject.AddComponent<SpringPanel>();
			}

			_sortCardData = new SortCardData();
			// The same comparer is reused on every refresh to order cards by rarity.
			_sortCardData.SetCardSortingType(CardSortingType.kSortByRarity);
		}

		public override void OpenPopup(bool isIndependent = false, bool isFadeDirecting = true, bool isScaleDirecitng = true)
		{
			base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

			RefreshPopup();

			// The huge strength snaps the list back to the first line almost immediately each time
			// the popup opens.
			_springPanel.target = Vector3.up * _firstLinePosY;
			_springPanel.strength = 1000000;
			_springPanel.enabled = true;
		}

		public void SetDonationAction(Action<CardData> action)
		{
			_donationAction = action;
		}

		public void RefreshPopup()
		{
			_requestTier.text = string.Format(TableUIString.GetUIString(322), FENNODEXUtil.GetTierName(GSingleton<StorageUser>.instance.userData.tier));
			SetRequestTierCardQtyText();

			// The list field is refilled in place on every refresh instead of being allocated
			// anew.
			FENNODEXUtil.GetRequestDonationAbleCardList(CardRarity.Unique, _deckCardDataList);
			_deckCardDataList.Sort(_sortCardData);
			SetCards(_deckCardDataList);
		}

		private void SetRequestTierCardQtyText()
		{
			int tableNo = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomDonationData>(TableCustomDataManager.TableCustomDataType.kKingdomDonationData).GetDonationTableNo(DonationType.Individual, GSingleton<StorageUser>.instance.userData.tier);
			TableDonationData tableDonationData = TableDonation.GetData(tableNo);
			string text = string.Empty;
			// The first entry becomes "<count> <rarity name>". Each later entry is joined to the
			// previous text through Util.StringFormat, together with UI string 727, its count and
			// its rarity name, separated by spaces. requestCountList must be at least as long as
			// requestRarityList. An empty rarity list leaves the label empty.
			for(int i = 0; i < tableDonationData.requestRarityList.Count; i++)
			{
				// 2개 이상이면 or 토큰 붙임
				if (i == 0)
				{
					text = tableDonationData.requestCountList[i].ToString() + " " + FENNODEXUtil.GetCardRarityName(tableDonationData.requestRarityList[i]);
				}
				else
				{
					text = Util.StringFormat(text, " ", TableUIString.GetUIString(727), " ", tableDonationData.requestCountList[i].ToString(), " ", FENNODEXUtil.GetCardRarityName(tableDonationData.requestRarityList[i]));
				}
			}
			_requestTierCardQty.text = text;
		}

		/// <summary>
		/// Slot items are reused across refreshes and only created when the list grows. Slots past
		/// the current count are hidden here.
		/// </summary>
		private void SetCards(List<CardData> cardList)
		{
			for (int i = 0; i < cardList.Count; i++)
			{
				if (i >= _cardPrefabList.Count)
				{
					DeckInfoItem deckInfoItem = CreateDeckInfoItem(_deckParentGrid.transform);
					_cardPrefabList.Add(deckInfoItem);
				}

				_cardPrefabList[i].gameObject.SetActive(true);
				_cardPrefabList[i].SetData(cardList[i], DeckInfoItem.CardInfoItemType.kPersonalDonation, 0);
			}

			for (int i = cardList.Count; i < _cardPrefabList.Count; i++)
			{
				_cardPrefabList[i].gameObject.SetActive(false);
			}

			// Lays the grid out again after slots were created, shown or hidden.
			_deckParentGrid.Reposition();
		}

		private DeckInfoItem CreateDeckInfoItem(Transform parent)
		{
			GameObject infoItemPrefab = ResourceLoader.CreatePrefab(DECK_INFO_PREFAB_PATH, parent, false);

			DeckInfoItem deckInfoItem = infoItemPrefab.GetComponent<DeckInfoItem>();
			deckInfoItem.Initialize();
			deckInfoItem.SetInfoButtonClickAction(CardInfoPopupOpenAction);
			deckInfoItem.SetDonationButtonClickAction(DonationButtonClickAction);
			// A slot tap calls SelectCardItem, which identifies the tapped slot through
			// DeckInfoItem.current.
			deckInfoItem.SetSlotEventDelegate(new EventDelegate(SelectCardItem));

			return deckInfoItem;
		}

		private void ScrollFinish()
		{
			DeselectCurrentItem();
		}

		private void DeselectCurrentItem()
		{
			if(_currentSelectItem == null)
			{
				return;
			}
			_currentSelectItem.SelectSlot(false);
			_currentSelectItem = null;
		}

		/// <summary>
		/// Any previously selected slot is deselected first. Because DeselectCurrentItem clears the
		/// field, the tapped slot always ends up selected, even if it was already the selected one.
		/// </summary>
		private void SelectCardItem()
		{
			DeckInfoItem selectedItem = DeckInfoItem.current;

			if (_currentSelectItem == null)
			{
				_currentSelectItem = selectedItem;
				_currentSelectItem.SelectSlot(true);
			}
			else
			{ 
				DeselectCurrentItem();

				if (_currentSelectItem != selectedItem)
				{
					_currentSelectItem = selectedItem;
					_currentSelectItem.SelectSlot(true);
				}
			}

			// Distance the list has scrolled past its first-line offset. Slot y values grow more
			// negative going down the grid, so -y is a slot's depth below the grid top.
			float currentScreenTopPos = _scrollPanel.transform.localPosition.y - _firstLinePosY;

			// 현재 스크린 최하단보다 카드가 더 아래에 있을 때
			if(currentScreenTopPos + _scrollPanel.GetViewSize().y - _deckParentGrid.cellHeight < -_currentSelectItem.transform.localPosition.y)
			{
				_springPanel.target = Vector3.down * (_currentSelectItem.transform.localPosition.y - _firstLinePosY + _scrollPanel.GetViewSize().y - _deckParentGrid.cellHeight - CARD_BUTTON_SIZE);
				_springPanel.enabled = true;
			}
			// 현재 스크린 최상단보다 카드가 더 위에 있을 때
			else if(currentScreenTopPos > -_currentSelectItem.transform.localPosition.y)
			{
				// Example: scrolled to 300 with the slot at y -100. Since 300 > 100, the target
				// becomes Vector3.down times -100, i.e. y 100, which brings the slot's row to the
				// top of the view.
				_springPanel.target = Vector3.down * (_currentSelectItem.transform.localPosition.y - _firstLinePosY);
				_springPanel.enabled = true;
			}
		}

		private void CardInfoPopupOpenAction(CardData cardData, DeckInfoItem.CardInfoItemType deckInfoItemType, bool isSpecialOpen)
		{
			// This popup cannot handle the special-open mode, so it logs an error and opens
			// nothing.
			if(isSpecialOpen)
			{
				QUADABEX.Debug.LogError("[DonationSelectPopup] CardInfoPopupOpenAction, Can't process isSpecialOpen flag");
				return;
			}

			OpenCardInfoPopup(cardData, deckInfoItemType);
		}

		private void OpenCardInfoPopup(CardData cardData, DeckInfoItem.CardInfoItemType deckInfoItemType)
		{
			// Uses the button-less variant of the card info popup, opening it before filling it
			// with the card.
			UserCardInfoPopup userCardInfoPopup = GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopupWithoutButton);
			userCardInfoPopup.OpenPopup(true, false);
			userCardInfoPopup.SetData(cardData, deckInfoItemType);
		}

		private void DonationButtonClickAction(CardData cardData)
		{
			// The popup is closed before the callback runs. Without an action, the button just
			// closes the popup.
			ClosePopup();
			if(_donationAction != null)
			{
				_donationAction(cardData);
			}
		}
	}
}

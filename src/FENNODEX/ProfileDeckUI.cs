/*
 * Shows the selected battle deck on a profile panel as up to eight card slots plus the average
 * summon cost. Initialize creates eight hidden slot items under a grid once, wiring each to the
 * same select handler. RefreshUI fills them from _profileData and shows only the slots that have a
 * card. Selecting a slot opens a card info popup for that slot's card.
 */
using System.Collections.Generic;

namespace FENNODEX
{
	public class ProfileDeckUI : ProfileBase
	{
		private const int			BATTLE_DECK_SLOT_COUNT = 8;
		private const string		DECK_CARD_INFO_FOR_PROFILE_PATH = "ListItem/DeckCardInfoForMatchingPopup";

		private enum BattleDeckParts
		{
			kDeckGrid = 1,
			kManaAverageCost = 2,
		}

		private UIGrid								_battleDeckGrid;
		private UILabel								_battleDeckManaAverageCostLabel;
		private List<DeckInfoItem>					_battleDeckInfoItemList = new List<DeckInfoItem>();

		public ProfileDeckUI() {}

		#region Public
		#region Public Initialize Function

		public override void Initialize()
		{
			Dictionary<int, UnityEngine.GameObject>	parts = TREE.GetChildList<UnityEngine.GameObject>(gameObject);
			UnityEngine.GameObject			prefab = null;

			_battleDeckGrid					= parts[(int)BattleDeckParts.kDeckGrid].GetComponent<UIGrid>();
			_battleDeckManaAverageCostLabel	= parts[(int)BattleDeckParts.kManaAverageCost].GetComponent<UILabel>();

			// All eight slots exist from the start, so RefreshUI only toggles and fills them.
			// Reposition lays out the grid once, after every slot has been added.
			for(int i = 0; i < BATTLE_DECK_SLOT_COUNT; ++i)
			{
				prefab = QUADABEX.ResourceLoader.CreatePrefab(DECK_CARD_INFO_FOR_PROFILE_PATH, _battleDeckGrid.transform, false);
				prefab.SetActive(false);
				DeckInfoItem deckInfo = prefab.GetComponent<DeckInfoItem>();
				deckInfo.Initialize();
				deckInfo.SetSlotEventDelegate(new EventDelegate(BattleDeckSlotSelectEvent));

				_battleDeckInfoItemList.Add(deckInfo);
			}

			_battleDeckGrid.Reposition();
			_isInitialize = true;
		}

		#endregion Public Initialize Function

		#region Public Refresh UI

		public override void RefreshUI()
		{
			int													deckManaCost = 0;
			// The selected deck's card numbers are resolved through _profileData into card data,
			// in deck order.
			OutGameDeckData										deckData = _profileData.GetDeckData(_profileData.userSelectedDeckIndex);
			List<CardData>										deckCardDataList = new List<CardData>(deckData.cardUnitNoList.Count);
			ulong												cardNumber = 0;
			CardData											cardData = null;
			for(int i = 0; i < deckData.cardUnitNoList.Count; ++i)
			{
				cardNumber = deckData.cardUnitNoList[i];
				cardData = _profileData.GetCardData(cardNumber);
				deckCardDataList.Add(cardData);
			}
			for(int i = 0; i < BATTLE_DECK_SLOT_COUNT; ++i)
			{
				// Slots at or beyond the card count are hidden: a deck of 6 cards shows slots 0 to
				// 5.
				bool isEmptySlot = (i >= deckCardDataList.Count) ? true : false;
				_battleDeckInfoItemList[i].gameObject.SetActive(!isEmptySlot);
				if(isEmptySlot == true) { continue; }

				_battleDeckInfoItemList[i].SetData(deckCardDataList[i], DeckInfoItem.CardInfoItemType.kBasicInfo, 0);
				deckManaCost += deckCardDataList[i].cardTableData.summonCost;
			}

			// Example: costs summing to 29 over 8 cards give 3.625, shown as "3.6". The "#.0"
			// format drops a leading zero, so 0.5 shows as ".5".
			_battleDeckManaAverageCostLabel.text			= ((float)deckManaCost / deckCardDataList.Count).ToString("#.0");
		}
		
		#endregion Public Refresh UI

		#endregion Public

		#region Private

		#region Private Callback Function
		/// <summary>
		/// All eight slots share this handler, so DeckInfoItem.current tells which slot fired. A
		/// slot without card data only logs an error.
		/// </summary>
		private void BattleDeckSlotSelectEvent()
		{
			DeckInfoItem	currentInfoItem = DeckInfoItem.current;
			CardData		currentCardData = currentInfoItem.cardData;
			if(currentCardData == null)
			{
				QUADABEX.Debug.LogError("[ProfilePopup] BattleDeckSlotSelectEvent, currentCardData is null");
				return;
			}

			UserCardInfoPopup cardPopup = QUADABEX.PopupBase.GetPopup<UserCardInfoPopup>(QUADABEX.UIPopupNo.kUserCardInfoPopupWithoutButton);
			cardPopup.OpenPopup(true, false);
			cardPopup.SetData(currentCardData, DeckInfoItem.CardInfoItemType.kInfo);
		}

		#endregion Private Callback Function

		#endregion Private
	}
}

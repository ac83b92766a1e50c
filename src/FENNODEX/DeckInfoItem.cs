/*
 * A card tile for deck and collection lists, built on CardInfoItem. SetData records the tile type,
 * checks tier unlock, and gets next-level exp and upgrade cost. Those two values are zero for tile
 * types that never upgrade and for max-level cards. SetUI then sets per-type visibility and reads
 * "new" flags from player prefs keyed by the user number. It also fills the gauge and cost label
 * and chooses which buttons appear. Clicks and slot selection go to the callbacks the owner
 * registers through the Set...ClickAction methods, and selecting a slot also scales the card up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {
	public class DeckInfoItem : CardInfoItem {
		/// <summary>
		/// These are keys into the inherited buttons dictionary. Info, upgrade and use are indexed
		/// directly in OnInitialize, so they must exist; donation is optional.
		/// </summary>
		private enum Buttons {
			kInfoButton = 10,
			kUpgradeButton = 11,
			kUseButton = 12,
			kDonationButton = 13
		}
		public enum CardInfoItemType {
			kNone,
			kDeck,
			kOwned,
			kFindable,
			kInfo,
			kPrearranged,
			kPersonalDonation,
			kBasicInfo
		}

		private enum Parts {
			kPrearrangedLabel = 30,
			kNewMark = 31
		}

		private enum UpgradeButtonParts {
			kCost = 1
		}
		
		private UILabel _prearangedLabel = null;
		private GameObject _newMark = null;
		private UILabel _upgradeButtonCostLabel = null;

		private CardInfoItemType _currentItemType = CardInfoItemType.kNone;

		private Action<CardData, CardInfoItemType, bool> _infoButtonClickAction = null;
		private Action<CardData> _deckSettingButtonClickAction = null;
		private Action<CardData> _donationButtonClickAction = null;

		private bool _isNewCard = false;
		private bool _hasNewSpecial = false;

		/// <summary>
		/// Hides the base class's static current. It returns null when the current item is not a
		/// DeckInfoItem.
		/// </summary>
		public static new DeckInfoItem current { 
			get { 
				return _current as DeckInfoItem; 
			} 
		}

		public CardInfoItemType currentItemType {
			get {
				return _currentItemType;
			}
		}

		protected override void OnInitialize() {
			base.OnInitialize();
			
			Dictionary<int, GameObject> childList = null;
			UIButton tempButton = null;

			// The prearranged label and the new mark are optional parts; later code checks them
			// for null before use.
			if (parts.ContainsKey((int)Parts.kPrearrangedLabel)) {
				_prearangedLabel = parts[(int)Parts.kPrearrangedLabel].GetComponent<UILabel>();
			}

			if (parts.ContainsKey((int)Parts.kNewMark)) {
				_newMark = parts[(int)Parts.kNewMark];
			}

			tempButton = buttons[(int)Buttons.kInfoButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, InfoButtonClick);
			
			tempButton = buttons[(int)Buttons.kUpgradeButton].GetComponent<UIButton>();

			EventDelegate.Add(tempButton.onClick, UpgradeButtonClick);
			// The upgrade cost label is child 1 of the upgrade button, not a direct part of the
			// tile.
			childList = TREE.GetChildList<GameObject>(buttons[(int)Buttons.kUpgradeButton]);
			_upgradeButtonCostLabel = childList[(int)UpgradeButtonParts.kCost].GetComponent<UILabel>();


			tempButton = buttons[(int)Buttons.kUseButton].GetComponent<UIButton>();
			EventDelegate.Add(tempButton.onClick, UseButtonClick);

			if (buttons.ContainsKey((int)Buttons.kDonationButton) == true) {
				tempButton = buttons[(int)Buttons.kDonationButton].GetComponent<UIButton>();
				EventDelegate.Add(tempButton.onClick, DonationRequestClick);
			}
		}

		public void SetInfoButtonClickAction(Action<CardData, CardInfoItemType, bool> infoButtonClickAction) {
			_infoButtonClickAction = infoButtonClickAction;
		}

		public void SetDeckSettingButtonClickAction(Action<CardData> deckSettingButtonClickAction) {
			_deckSettingButtonClickAction = deckSettingButtonClickAction;
		}
		
		public void SetDonationButtonClickAction(Action<CardData> donationButtonClickAction) {
			_donationButtonClickAction = donationButtonClickAction;
		}

		public void SetData(CardData cardData, CardInfoItemType itemType, int slotIndex = 0) {
			base.SetData(cardData, slotIndex);

			_currentItemType = itemType;

			// The card counts as unlocked once the user's tier is at least the card's ladderTier.
			_isUnlockConfitionSatified = GSingleton<StorageUser>.instance.userData.tier >= cardData.ladderTier;

			// Findable, info and prearranged tiles, and cards already at max level, skip the
			// next-level lookups. _nextLevelExp and _nextLevelUpgradeCost are then reset to zero.
			if ((_currentItemType == CardInfoItemType.kFindable) || (_currentItemType == CardInfoItemType.kInfo) ||
			    (_currentItemType == CardInfoItemType.kPrearranged) || (cardData.level >= cardData.maxLevel)) {
				_nextLevelExp = 0;
				_nextLevelUpgradeCost = 0;
				SetUI();
				return;
			}

			_nextLevelExp = FENNODEXUtil.GetNextLevelCardExp(cardData);
			_nextLevelUpgradeCost = FENNODEXUtil.GetNextLevelCardUpgradeCost(cardData);
			
			SetUI();
		}

		/// <summary>
		/// Writes the text and leaves the label inactive; does nothing when the tile has no
		/// prearranged label part.
		/// </summary>
		protected void SetPrearrangedLabel(string labelText) {
			if (_prearangedLabel == null) {
				return;
			}

			_prearangedLabel.text = labelText;
			_prearangedLabel.gameObject.SetActive(false);
		}
		
		protected void SetNewMarkActive(bool isActive) {
			if (_newMark != null) {
				_newMark.SetActive(isActive);
			}
		}

		protected override void SetUI() {
			base.SetUI();

			SetNewMarkActive(false);

			// Find returns null when the card number is absent from the stored list, so _isNewCard
			// is true only when the entry exists.
			string isNewCard = QUADABEX.PJPlayerPrefs.GetList(QUADABEX.PJConst.NEW_CARD_LIST + GSingleton<StorageUser>.instance.userNo.ToString()).Find(delegate(string cardNo) { return cardNo.Equals(cardData.cardNo.ToString()); });
			_isNewCard = !string.IsNullOrEmpty(isNewCard);

			string isNewSpecial = QUADABEX.PJPlayerPrefs.GetList(QUADABEX.PJConst.NEW_SPECIAL_LIST + GSingleton<StorageUser>.instance.userNo.ToString()).Find(delegate(string cardNo) { return cardNo.Equals(cardData.cardNo.ToString()); });
			_hasNewSpecial = !string.IsNullOrEmpty(isNewSpecial);

			bool newMarkActive = false;

			if (_isNewCard || _hasNewSpecial) {
				newMarkActive = true;
			}
			

			// The label starts hidden on every refresh; the branches below set visibility for each
			// tile type.
			if (_prearangedLabel != null) {
				_prearangedLabel.gameObject.SetActive(false);
			}

			// kFindable and kInfo return early and skip the gauge and button code. kPrearranged
			// and kBasicInfo continue to it. Only kDeck and kOwned may show the new mark.
			if (_currentItemType == CardInfoItemType.kFindable) {
				summonCard.SetCostActive(false);

				SetDisplayLevel(false);

				SetCardInfoGaugeParentActive(false);
				SetButtonsParentActive(false);
				SetDisableObjectActive(true);
				
				SetUnlockCardInfo(FENNODEXUtil.GetTierName(cardData.ladderTier), _isUnlockConfitionSatified);
				return;
			} else if (_currentItemType == CardInfoItemType.kInfo) {
				summonCard.SetCostActive(false);
				
				SetDisplayLevel(false);
				
				SetCardInfoGaugeParentActive(false);
				SetButtonsParentActive(false);
				SetDisableObjectActive(false);
				
				SetUnlockLabelAndNotFoundObjectActive(false);
				return;
			} else if (_currentItemType == CardInfoItemType.kPrearranged) {
				summonCard.SetCostActive(false);
				
				SetDisplayLevel(false);
				
				SetCardInfoGaugeParentActive(false);
				SetButtonsParentActive(false);
				SetDisableObjectActive(true);
				
				SetPrearrangedLabel(FENNODEXUtil.GetTierName(cardData.ladderTier));
			} else if (_currentItemType == CardInfoItemType.kBasicInfo) {
				summonCard.SetCostActive(true);
				
				SetDisplayLevel(true);
				
				SetCardInfoGaugeParentActive(false);
				SetButtonsParentActive(false);
				SetDisableObjectActive(false);
				
				SetUnlockLabelAndNotFoundObjectActive(false);
			} else if (_currentItemType == CardInfoItemType.kDeck) {
				SetNewMarkActive(newMarkActive);
			} else if (_currentItemType == CardInfoItemType.kOwned) {
				SetNewMarkActive(newMarkActive);
			}

			bool isLevelMax = false;
			bool isMaxExp = true;
			bool isGoldSatisfied = false;

			// Both values are nonzero only when SetData computed next-level data. Otherwise
			// isMaxExp stays true and the cost label keeps its previous text. For example,
			// quantity 12 with _nextLevelExp 10 sets isLevelMax to true.
			if (_nextLevelExp != 0 && _nextLevelUpgradeCost != 0) {
				isMaxExp = false;
				
				isLevelMax = (cardData.quantity >= _nextLevelExp);
				isGoldSatisfied = GSingleton<StorageUser>.instance.gold >= (ulong)_nextLevelUpgradeCost;
				
				_upgradeButtonCostLabel.text = _nextLevelUpgradeCost.ToString();
				// White when the user's gold covers the cost, red when it does not.
				_upgradeButtonCostLabel.color = isGoldSatisfied ? new Color32(255, 255, 255, 255) : new Color32(195, 15, 30, 255);
			}

			int cardGaugeMaxValue = FENNODEXUtil.GetCardGaugeMaxValue(cardData);
			cardInfoGauge.SetData(cardData.quantity, cardGaugeMaxValue, isMaxExp, isGoldSatisfied, isGoldSatisfied);


			// kOwned shows info or upgrade, chosen by isLevelMax, plus use. kDeck shows only info
			// or upgrade. kPersonalDonation indexes the donation button directly, so that tile
			// type needs the part. All other types leave the buttons as they were.
			switch (_currentItemType) {
			case CardInfoItemType.kOwned:
				buttons[(int)Buttons.kInfoButton].SetActive(isLevelMax == false);
				buttons[(int)Buttons.kUpgradeButton].SetActive(isLevelMax == true);
				buttons[(int)Buttons.kUseButton].SetActive(true);
				break;
			case CardInfoItemType.kDeck:
				buttons[(int)Buttons.kInfoButton].SetActive(isLevelMax == false);
				buttons[(int)Buttons.kUpgradeButton].SetActive(isLevelMax == true);
				break;
			case CardInfoItemType.kPersonalDonation:
				buttons[(int)Buttons.kInfoButton].SetActive(true);
				buttons[(int)Buttons.kDonationButton].SetActive(true);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Findable tiles open info on select, and prearranged tiles show a toast with a failure
		/// sound; both return before the gauge and scale changes. Donation tiles skip the automatic
		/// info for new cards. For other tiles, a new card opens info first, otherwise a new
		/// special opens special info.
		/// </summary>
		protected override void OnSelectSlot(bool isSelect) {
			bool isSelectAvailableCard = true;
			if (_currentItemType == CardInfoItemType.kFindable) {
				if (isSelect == true) {
					InfoButtonClick();
				}
				return;
			} else if (_currentItemType == CardInfoItemType.kPrearranged){
				if (isSelect == true) {
					FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(401), "Sound/Se/", "failure_sound");
				}
				return;
			} else if (_currentItemType == CardInfoItemType.kPersonalDonation) {
				isSelectAvailableCard = false;
			}
			
			if (isSelectAvailableCard == true) {
				if (isSelect == true && _isNewCard == true) {
					InfoButtonClick();
				} else if (isSelect == true && _hasNewSpecial == true) {
					SpecialInfoButtonClick();
				}
			}
			

			// While a tile is selected its buttons replace the gauge, and the card scales to 1.1
			// times its original scale over 0.1 seconds; deselecting reverses both.
			SetCardInfoGaugeParentActive(!isSelect);
			SetButtonsParentActive(isSelect);

			if (isSelect == true) {
				iTween.ScaleTo(summonCardParent.gameObject, iTween.Hash(
					"scale", cardOriginScale * 1.1f,
					"islocal", true,
					"time", 0.1f,
					"easetype", iTween.EaseType.easeOutBack
					));
			} else {
				iTween.ScaleTo(summonCardParent.gameObject, iTween.Hash(
					"scale", cardOriginScale,
					"islocal", true,
					"time", 0.1f,
					"easetype", iTween.EaseType.easeOutBack
					));
			}
		}

		/// <summary>
		/// Clears only the in-memory new-card flag; the stored prefs list is not changed here. The
		/// mark stays on if a new special is still flagged.
		/// </summary>
		private void InfoButtonClick() {
			if (_infoButtonClickAction != null) {
				_infoButtonClickAction(cardData, _currentItemType, false);
			}

			_isNewCard = false;
			SetNewMarkActive(_isNewCard || _hasNewSpecial);
		}

		private void SpecialInfoButtonClick() {
			if (_infoButtonClickAction != null) {
				_infoButtonClickAction(cardData, _currentItemType, true);
			}
			
			_hasNewSpecial = false;
			SetNewMarkActive(_isNewCard || _hasNewSpecial);
		}

		/// <summary>
		/// Calls the same info callback as the info button and hides the mark without clearing
		/// either flag, so the next SetUI can show it again.
		/// </summary>
		private void UpgradeButtonClick() {
			if (_infoButtonClickAction != null) {
				_infoButtonClickAction(cardData, _currentItemType, false);
			}

			SetNewMarkActive(false);
		}

		/// <summary>
		/// Does nothing until SetDeckSettingButtonClickAction has supplied a callback.
		/// </summary>
		private void UseButtonClick() {
			if (_deckSettingButtonClickAction != null) {
				_deckSettingButtonClickAction(cardData);
			}
		}

		private void DonationRequestClick() {
			if (_donationButtonClickAction != null) {
				_donationButtonClickAction(cardData);
			}
		}
	}
}

/*
 * Shows a user's card in a card info popup built around a deck-style card item, plus save-unit
 * buttons that mark one unit card as the user's saved unit. SetData records the item type. Unless
 * the card is findable-only, informational or at max level, it then works out the upgrade
 * experience, the gold cost and the affordability flags before calling SetUI. SetUI and
 * SetButtonsActive derive what is visible from those flags and the item type. The saved unit
 * number lives in player prefs keyed by user number; it is read on each redraw and written when a
 * save-unit button is clicked.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class UserCardInfoPopup : CardInfoPopupBase
    {
        private enum Parts
        {
            kSaveUnitButtonParent                   = 10,
        }

        /// <summary>
        /// Prefab loaded by SetCardInfoItem; SetUI later casts the created component to
        /// DeckInfoItem.
        /// </summary>
        private const string DECK_CARD_INFO = "ListItem/DeckCardInfo";

        /// <summary>
        /// Fallback key, used when the card's table number has no switching object of its own.
        /// </summary>
        private const int SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT = 0;

        /// <summary>
        /// Indices passed to SwitchingObject.SetObject; the active one is chosen only when the card
        /// is the saved unit.
        /// </summary>
        private const int DEACTIVE_OBJECT_INDEX = 0;
        private const int ACTIVE_OBJECT_INDEX = 1;

        /// <summary>
        /// Kept so that Refresh can rerun SetData with the same type; SetUI and SetButtonsActive
        /// also read it.
        /// </summary>
        private DeckInfoItem.CardInfoItemType _currentItemType;

        private GameObject _saveUnitButtonParent;
        /// <summary>
        /// SetUI looks up the card's table number here and falls back to the default key when it is
        /// absent.
        /// </summary>
        private Dictionary<int, SwitchingObject> _saveUnitButtonSwitchingObjectDictionary;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _saveUnitButtonParent = GetPart<GameObject>(Parts.kSaveUnitButtonParent);

            if (_saveUnitButtonParent != null)
            {
                // Every UIButton child gets the same handler, which acts on the current card, so
                // it does not matter which button was pressed.
                var saveUnitButtonDictionary = TREE.GetChildList<UIButton>(_saveUnitButtonParent);

                System.Collections.IDictionaryEnumerator iterator = saveUnitButtonDictionary.GetEnumerator();
                UIButton button = null;
                while (iterator.MoveNext())
                {
                    button = iterator.Value as UIButton;
                    EventDelegate.Add(button.onClick, new EventDelegate.Callback(SaveUnitButtonClick));
                }

                _saveUnitButtonSwitchingObjectDictionary = TREE.GetChildList<SwitchingObject>(_saveUnitButtonParent);

                // This is only logged; SetUI's fallback lookup for cards without their own entry
                // relies on this key being present.
                if (_saveUnitButtonSwitchingObjectDictionary.ContainsKey(SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT) == false)
                    QUADABEX.Debug.LogError("[UserCardInfoPopup] OnInitialize, _saveUnitButtonSwitchingObjectDictionary not contain SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT");
            }
        }

        protected override void SetCardInfoItem()
        {
            var cardInfoItemObject = QUADABEX.ResourceLoader.CreatePrefab(DECK_CARD_INFO, _cardInfoItemParent.transform, false);
            _cardInfoItem = cardInfoItemObject.GetComponent<CardInfoItem>();
        }

        public void Refresh(CardData cardData)
        {
            // Reuses the stored item type, so the intended type must have been set by an earlier
            // SetData call.
            SetData(cardData, _currentItemType);
        }

        public void SetData(CardData cardData, DeckInfoItem.CardInfoItemType itemType)
        {
            base.SetData(cardData);

            _currentItemType = itemType;

            // 카드レベルがMAXなら、必要情報取らずに
            if (_currentItemType == DeckInfoItem.CardInfoItemType.kFindable || _currentItemType == DeckInfoItem.CardInfoItemType.kInfo || cardData.level >= cardData.maxLevel)
            {
                // Findable and info cards, and cards at or above max level, skip all upgrade-cost
                // work and go straight to SetUI.
                SetUI();
                return;
            }

            // The next-level requirements come from FENNODEXUtil and feed the affordability flags
            // below.
            _nextLevelExp = FENNODEXUtil.GetNextLevelCardExp(cardData);
            _nextLevelUpgradeCost = FENNODEXUtil.GetNextLevelCardUpgradeCost(cardData);

            // Assists = レアごとに1つしか付与されていないカード経験値
            QUADABEX.TableCardUpgradeCostData upgradeCostTableData = QUADABEX.TableCardUpgradeCost.GetData((int)cardData.cardTableData.rarity);
            // Guards the list read: when the card level exceeds the length of the rarity's upgrade
            // EXP list, only an error is logged and _gainExp keeps its earlier value.
            if (cardData.level > upgradeCostTableData.upgradeEXPList.Count)
            {
                QUADABEX.Debug.LogError("[UserCardInfoPopup] SetData, upgradeCostTableData.upgradeEXPList is not enough");
            }
            else
            {
                _gainExp = upgradeCostTableData.upgradeEXPList[cardTableLevel];
            }
            // On this path the upgrade cost is always charged in gold, matching the gold
            // comparison below.
            _nextUpgradeCostWealth = QUADABEX.WealthType.Gold;

            // A zero requirement counts as not enough rather than free. For example, _nextLevelExp
            // 10 with quantity 12 gives true, while _nextLevelExp 0 gives false whatever the
            // quantity.
            _isExpEnoughToUpgrade = (_nextLevelExp == 0 ? false : cardData.quantity >= _nextLevelExp);
            // The cost is cast to ulong so it can be compared with the user's gold; for example, a
            // cost of 500 against 300 gold gives false.
            _isWhealthEnoughToUpgrade = (_nextLevelUpgradeCost == 0 ? false : GSingleton<StorageUser>.instance.gold >= (ulong)_nextLevelUpgradeCost);
            // Every path that reaches this point sets this true, so the upgrade button shows for
            // any card below max level whose type is neither findable nor info.
            _isPossibleToUpgradeNextLevel = true;

            _isPossibleToUpgrade = _isExpEnoughToUpgrade && _isWhealthEnoughToUpgrade;
            
            SetUI();
        }

        protected override void SetUI()
        {
            base.SetUI();

            var deckInfo = _cardInfoItem as DeckInfoItem;
            // The embedded item is always given kNone, whatever the popup's type, and its level
            // display is hidden. Its gauge is moved 125 units down.
            deckInfo.SetData(cardData, DeckInfoItem.CardInfoItemType.kNone);
            deckInfo.SetDisplayLevel(false);
            deckInfo.SetCardInfoGaugeParentPosition(Vector3.down * 125.0f);

            // The gauge is hidden for findable and info cards, the same types that skip the
            // upgrade calculation in SetData.
            var active = !(_currentItemType == DeckInfoItem.CardInfoItemType.kFindable || _currentItemType == DeckInfoItem.CardInfoItemType.kInfo);
            deckInfo.SetCardInfoGaugeParentActive(active);

            if (_saveUnitButtonParent != null)
            {
                // Save-unit buttons appear only for cards whose summon type is Unit.
                active = (cardTableData.unitSummonType == QUADABEX.UnitSummonType.Unit);
                _saveUnitButtonParent.SetActive(active);

                if (active)
                {
                    var cardTableNo = cardTableData.no;

                    SwitchingObject switchingObject = null;
                    if (_saveUnitButtonSwitchingObjectDictionary.ContainsKey(cardTableNo))
                    {
                        switchingObject = _saveUnitButtonSwitchingObjectDictionary[cardTableNo];
                    }
                    else
                    {
                        switchingObject = _saveUnitButtonSwitchingObjectDictionary[SAVE_UNIT_BUTTON_SWITCHING_OBJECT_DEFAULT];
                    }

                    // NOTE : _saveUnitButtonSwitchingObjectDictionary に含まれないケースも、ゼロではないので(問題ないケースだと思われる)、
                    // その場合はオブジェクトがアタッチされていないため、一旦全部非表示にする
                    System.Collections.IDictionaryEnumerator iterator = _saveUnitButtonSwitchingObjectDictionary.GetEnumerator();
                    SwitchingObject targetSwitchingObject = null;
                    while (iterator.MoveNext())
                    {
                        targetSwitchingObject = iterator.Value as SwitchingObject;
                        // Exactly one switching object stays visible: the chosen one.
                        targetSwitchingObject.gameObject.SetActive(targetSwitchingObject == switchingObject);
                    }

                    // The saved unit is stored per user by appending the user number to the
                    // SAVE_UNIT key; 0 is returned when nothing has been saved.
                    var saveUnitNo = QUADABEX.PJPlayerPrefs.GetInt(QUADABEX.PJConst.SAVE_UNIT + GSingleton<StorageUser>.instance.userNo, 0);
                    // For example, card number 12 with saved number 12 shows the active state; any
                    // other saved number shows the inactive one.
                    switchingObject.SetObject(cardTableNo == saveUnitNo ? ACTIVE_OBJECT_INDEX : DEACTIVE_OBJECT_INDEX);
                }
            }
        }

        protected override void SetButtonsActive()
        {
            var tutorialTableNo = QUADABEX.MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo;
            var tutorialSectionTableNoData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData);
            var tutorialShopStartTableNo = tutorialSectionTableNoData.GetTutorialStartTableNo(QUADABEX.TutorialSkipType.Section15);

            // The special button stays hidden until the current tutorial step reaches the start of
            // the Section15 tutorial section.
            if (tutorialTableNo < tutorialShopStartTableNo)
            {
                SetButtonActive(Buttons.kSpecialButton, false);
            }
            else
            {
                // Past that point, it shows only for Unit cards that are neither findable nor info
                // items and whose origin card has a table115Link other than -1.
                var isActive = (cardTableData.unitSummonType == QUADABEX.UnitSummonType.Unit) 
                    && _currentItemType != DeckInfoItem.CardInfoItemType.kFindable 
                    && _currentItemType != DeckInfoItem.CardInfoItemType.kInfo
                    && originCardTableData.table115Link != -1
                    ;

                SetButtonActive(Buttons.kSpecialButton, isActive);
            }

            var upgradeButtonActive = _isPossibleToUpgradeNextLevel;
            SetButtonActive(Buttons.kUpgradeButton, upgradeButtonActive);

            // The block overlay shows only when the upgrade button is visible and either
            // experience or gold falls short; for example, enough exp but too little gold gives
            // true.
            var upgradeBlockActive = upgradeButtonActive ? !_isExpEnoughToUpgrade || !_isWhealthEnoughToUpgrade : false;
            SetUpgradeBlockActive(upgradeBlockActive);
            var upgradeDisableActive = !upgradeButtonActive;
            // The disabled button is the complement of the upgrade button, so exactly one of the
            // two is visible.
            SetButtonActive(Buttons.kUpgradeDisableButton, upgradeDisableActive);
            var useButtonActive = _currentItemType == DeckInfoItem.CardInfoItemType.kOwned;
            SetButtonActive(Buttons.kUseButton, useButtonActive);
        }

        private void SaveUnitButtonClick()
        {
            var saveUnitNo = QUADABEX.PJPlayerPrefs.GetInt(QUADABEX.PJConst.SAVE_UNIT + GSingleton<StorageUser>.instance.userNo, 0);
            // Saving the unit that is already saved plays the failure toast and returns before
            // SetUI, so nothing is redrawn.
            if (saveUnitNo == cardTableData.no)
            {
                FENNODEXUtil.OnToastMessageAndEffectSound(QUADABEX.TableUIString.GetUIString(942), "Sound/Se/", "failure_sound");
                return;
            }
            else
            {
                // The success toast formats the card name into a UI string template; one card
                // number also raises a top notification.
                string message = string.Format(QUADABEX.TableUIString.GetUIString(940), cardTableData.name);
                FENNODEXUtil.OnToastMessageAndEffectSound(message, "Sound/Se/", "success_sound");
                int no = cardTableData.no;
                switch (no)
                {
                    case 56:
                        QUADABEX.MonoSingleton<TopNotification>.instance.SetMessage(QUADABEX.TableUIString.GetUIString(404), QUADABEX.TableUIString.GetUIString(990));
                        break;
                    default:
                        break;

                }

                // The new number is written before SetUI, so the redraw moves the active state
                // onto this card's switching object.
                QUADABEX.PJPlayerPrefs.SetInt(QUADABEX.PJConst.SAVE_UNIT + GSingleton<StorageUser>.instance.userNo, no);
            }

            SetUI();
        }
    }
}

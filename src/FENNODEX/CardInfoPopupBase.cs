using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Base of the card detail popups: the card tile (made by the subclass under the card info
    /// item parent), the card's name and stat rows, and the buttons to upgrade the card, use it
    /// and open its specials. The subclass works out the upgrade flags after SetData and then
    /// calls SetUI; the popup numbered "without button" has no buttons part.
    /// </summary>
    public class CardInfoPopupBase : PopupBase
    {
        private enum Parts
        {
            kCardInfoItemParent = 1,
            kCardNameLabel = 2,
            kStatInfoParent = 3,
            kButtonsParent = 4,
            kUpgradeBlock = 5,
        }

        /// <summary>
        /// Child keys under the buttons part.
        /// </summary>
        protected enum Buttons
        {
            kUpgradeButton = 1,
            kUpgradeDisableButton = 2,
            kUseButton = 3,
            kSpecialButton = 4,
        }

        protected GameObject _cardInfoItemParent;
        protected CardInfoItem _cardInfoItem;

        private UILabel _cardNameLabel;
        private Dictionary<int, CardInfoSingleStatItem> _statInfoDictionary = new Dictionary<int, CardInfoSingleStatItem>();
        private Dictionary<int, GameObject> _buttonDictionary = new Dictionary<int, GameObject>();
        private GameObject _upgradeBlock;

        private CardData _cardData;
        protected CardData cardData { get { return _cardData; } }

        private TableCardData _cardTableData;
        protected TableCardData cardTableData { get { return _cardTableData; } }

        private TableCardData _originCardTableData;
        protected TableCardData originCardTableData { get { return _originCardTableData; } }

        /// <summary>
        /// The card's level as a 0-based index into the level lists.
        /// </summary>
        protected int cardTableLevel { get { return _cardData.level - 1; } }

        protected int _nextLevelExp;
        protected int _nextLevelUpgradeCost;
        protected int _gainExp;
        protected WealthType _nextUpgradeCostWealth = WealthType.Gold;
        protected bool _isExpEnoughToUpgrade;
        protected bool _isWhealthEnoughToUpgrade;
        protected bool _isPossibleToUpgrade;
        protected bool _isPossibleToUpgradeNextLevel;

        protected override void OnInitialize()
        {
            _cardInfoItemParent = GetPart<GameObject>(Parts.kCardInfoItemParent);
            SetCardInfoItem();

            _cardNameLabel = GetPart<UILabel>(Parts.kCardNameLabel);

            GameObject statInfoParent = GetPart<GameObject>(Parts.kStatInfoParent);
            if (statInfoParent != null)
            {
                _statInfoDictionary = TREE.GetChildList<CardInfoSingleStatItem>(statInfoParent);
            }

            GameObject buttonsParent = GetPart<GameObject>(Parts.kButtonsParent);
            if (buttonsParent != null)
            {
                _buttonDictionary = TREE.GetChildList<GameObject>(buttonsParent);
                BindButton(Buttons.kUpgradeButton, UpgradeButtonClick);
                BindButton(Buttons.kSpecialButton, SpecialButtonClick);
            }

            _upgradeBlock = GetPart<GameObject>(Parts.kUpgradeBlock);
        }

        private void BindButton(Buttons button, EventDelegate.Callback callback)
        {
            if (_buttonDictionary.ContainsKey((int)button) == false)
            {
                return;
            }

            UIButton uiButton = _buttonDictionary[(int)button].GetComponent<UIButton>();
            if (uiButton != null)
            {
                EventDelegate.Add(uiButton.onClick, callback);
            }
        }

        /// <summary>
        /// Makes _cardInfoItem under _cardInfoItemParent.
        /// </summary>
        protected virtual void SetCardInfoItem()
        {
        }

        /// <summary>
        /// Takes the card and clears the upgrade state; the subclass fills it and calls SetUI.
        /// </summary>
        public void SetData(CardData cardData)
        {
            _cardData = cardData;
            _cardTableData = cardData.cardTableData;
            _originCardTableData = TableCard.GetData(cardData.originTableNo);

            _nextLevelExp = 0;
            _nextLevelUpgradeCost = 0;
            _gainExp = 0;
            _nextUpgradeCostWealth = WealthType.Gold;
            _isExpEnoughToUpgrade = false;
            _isWhealthEnoughToUpgrade = false;
            _isPossibleToUpgrade = false;
            _isPossibleToUpgradeNextLevel = false;
        }

        protected virtual void SetUI()
        {
            _cardNameLabel.text = _cardTableData.name;
            SetStatUI();
            SetButtonsActive();
        }

        /// <summary>
        /// One row per stat the card's info control row lists, with the card's level and, below
        /// max level, the next level's stats; rows past the list are hidden.
        /// </summary>
        private void SetStatUI()
        {
            TableCardInfoControlData cardInfoControlTableData = TableCardInfoControl.GetData(_cardTableData.unitInfo);
            TableUnitStatControlData unitStatControlTableData = (cardInfoControlTableData == null) ? null : TableUnitStatControl.GetData(cardInfoControlTableData.baseStat);
            if (unitStatControlTableData == null || cardTableLevel < 0 || cardTableLevel >= unitStatControlTableData.statTableLinkList.Count)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[CardInfoPopupBase] SetStatUI, no stat data. cardTableNo= ", _cardTableData.no);
                SetActiveStatInfo(0);
                return;
            }

            TableUnitData unitTableData = TableUnit.GetData(cardInfoControlTableData.baseDataUnit);
            TableUnitStatData unitStatTableData = TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[cardTableLevel]);
            TableUnitStatData unitNextStatTableData = null;
            if (_cardData.level < _cardData.maxLevel && cardTableLevel + 1 < unitStatControlTableData.statTableLinkList.Count)
            {
                unitNextStatTableData = TableUnitStat.GetData(unitStatControlTableData.statTableLinkList[cardTableLevel + 1]);
            }

            int statCount = SetActiveStatInfo(cardInfoControlTableData.unitInfoList.Count);
            for (int i = 0; i < statCount; ++i)
            {
                _statInfoDictionary[i].SetData(cardTableLevel, _cardTableData, unitTableData, unitStatTableData, unitNextStatTableData, cardInfoControlTableData, i, false);
            }
        }

        private int SetActiveStatInfo(int statCount)
        {
            int activeCount = 0;
            foreach (KeyValuePair<int, CardInfoSingleStatItem> statInfo in _statInfoDictionary)
            {
                bool isActive = statInfo.Key < statCount;
                statInfo.Value.gameObject.SetActive(isActive);
                if (isActive)
                {
                    ++activeCount;
                }
            }

            return activeCount;
        }

        protected virtual void SetButtonsActive()
        {
        }

        protected void SetButtonActive(Buttons button, bool isActive)
        {
            if (_buttonDictionary.ContainsKey((int)button))
            {
                _buttonDictionary[(int)button].SetActive(isActive);
            }
        }

        protected void SetUpgradeBlockActive(bool isActive)
        {
            if (_upgradeBlock != null)
            {
                _upgradeBlock.SetActive(isActive);
            }
        }

        /// <summary>
        /// Only a card with the copies and the gold asks the server; the block over the button
        /// stops the others. The server's reply updates the card and the gold, and the popup
        /// closes so its opener shows the new level.
        /// </summary>
        private void UpgradeButtonClick()
        {
            if (_isPossibleToUpgrade == false)
            {
                return;
            }

            GSingleton<GameInfoNetManager>.instance.RequestCardUpgrade(_cardData.cardNo, UpgradeFinish);
        }

        private void UpgradeFinish()
        {
            ResourceLoader.PlayEffectSound("Sound/Se/", "success_sound");
            MonoSingleton<FixedUI>.instance.UpdateUIData();
            ClosePopup();
        }

        private void SpecialButtonClick()
        {
            CardSpecialInfoPopupBase specialInfoPopup = GetPopup<CardSpecialInfoPopupBase>(UIPopupNo.kUserCardSpecialInfoPopup);
            specialInfoPopup.OpenPopup(true, false, true);
            specialInfoPopup.SetData(_cardData);
        }
    }
}

/*
 * Previews an upgrade of the kingdom's camp or guardian non-unit card from its current level to
 * the next. SetDataWithOpen caches the kingdom data and checks the level against the growth-stage
 * limit. It then looks up the kingdom EXP gain and the point cost for the current level, and calls
 * OpenDefaultPopup only when every lookup succeeds and both values are nonzero; otherwise it shows
 * a toast or logs an error. Opening the popup runs SetUI, which fills the before and after levels
 * and stat rows from the card, info, unit and stat tables, and colours the cost by affordability.
 * The upgrade button does not upgrade anything itself: it hands the type, wealth type and cost to
 * the action given through SetUpgradeAction.
 */
using QUADABEX;
using System;
using System.Collections.Generic;
using FENNODEX;

namespace FENNODEX
{
    public class KingdomNonUnitUpgradePopup : PopupBase
    {
        private enum Parts
        {
            kNonUnitImageSprite = 0,

            kBeforeNonUnitLv = 1,

            kBeforeNonUnitStatsParent = 2,

            kAfterNonUnitLv = 11,

            kAfterNonUnitStatsParent = 12,

            kGainKingdomExpLabel = 20,

            kUpgradeButton = 98,
        }

        /// <summary>
        /// Child index inside the upgrade button's own object, read through TREE.GetChildList in
        /// OnInitialize to find the cost label.
        /// </summary>
        private enum UpgradeButtonParts
        {
            kCostLabel = 1,
        }

        private UISprite _nonUnitSprite;

        private UILabel _beforeNonUnitLv;
        /// <summary>
        /// Stat rows under the before-stats parent; SetUI indexes this with its loop counter from 0
        /// up, so the keys are expected to run 0..Count-1.
        /// </summary>
        private Dictionary<int, CardInfoSingleStatItem> _beforeNonUnitStatsDictionary;

        private UILabel _afterNonUnitLv;
        private Dictionary<int, CardInfoSingleStatItem> _afterNonUnitStatsDictionary;

        private UILabel _gainKingdomExpLabel;

        private UILabel _upgradeCostLabel;

        /// <summary>
        /// Loaded from TableKingdom row 1 only while _kingdomData is still null, that is on the
        /// first SetDataWithOpen call; supplies the castle and guardian card links.
        /// </summary>
        private TableKingdomData _kingdomTableData;
        private TableKingdomInfoData _kingdomInfoTableData; // 현재 왕국의 성장단계 정보

        private KingdomData _kingdomData; // 왕국관련 모든 게임서버에서 받아오는 데이터

        private KingdomNonUnitCardData _kingdomNonUnitCardData;
        private UnitSummonType _unitSummonType;
        /// <summary>
        /// TableCard number picked per summon type in SetDataWithOpen; a type other than Camp or
        /// Guardian leaves the previous value in place.
        /// </summary>
        private int _nonUnitTableNo;

        /// <summary>
        /// Both values are reset to 0 and recomputed in SetDataWithOpen; 0 means the matching cost
        /// list was too short for the current level.
        /// </summary>
        private int _upgradeGainKingdomExp;
        private int _upgradeCost;

        /// <summary>
        /// Receives the card's summon type, WealthType.KingdomPoint and _upgradeCost when the
        /// upgrade button is clicked.
        /// </summary>
        private Action<UnitSummonType, WealthType, int> _nonUnitUpgradeAction;


        public KingdomNonUnitUpgradePopup()
        {
        }


        /// <summary>
        /// Caches the sprite, labels and stat row dictionaries from the numbered parts, and
        /// registers UpgradeButtonClick on the upgrade button.
        /// </summary>
        protected override void OnInitialize()
        {
            UIButton tempButton = null;
            Dictionary<int, UnityEngine.GameObject> tempObjList = null;

            _nonUnitSprite = this.GetPart<UISprite>(Parts.kNonUnitImageSprite);

            _beforeNonUnitLv = this.GetPart <UILabel>(Parts.kBeforeNonUnitLv);
            _beforeNonUnitStatsDictionary = TREE.GetChildList< CardInfoSingleStatItem >( base.parts[(int)Parts.kBeforeNonUnitStatsParent]);

            _afterNonUnitLv = this.GetPart<UILabel>(Parts.kAfterNonUnitLv);
            _afterNonUnitStatsDictionary = TREE.GetChildList<CardInfoSingleStatItem>(base.parts[(int)Parts.kAfterNonUnitStatsParent]);


            _gainKingdomExpLabel = this.GetPart<UILabel>(Parts.kGainKingdomExpLabel);

            tempButton = this.GetPart<UIButton>(Parts.kUpgradeButton);
            EventDelegate.Add(tempButton.onClick, new EventDelegate.Callback(UpgradeButtonClick));

            // The cost label is a child of the upgrade button part, not a part of its own, so it
            // is found through the button's child list.
            tempObjList = TREE.GetChildList<UnityEngine.GameObject>(base.parts[(int)Parts.kUpgradeButton]);
            _upgradeCostLabel = tempObjList[(int)UpgradeButtonParts.kCostLabel].GetComponent<UILabel>();
        }

        /// <summary>
        /// SetUI runs after the base open, so SetDataWithOpen must already have stored the card and
        /// table data; otherwise SetUI only logs an error.
        /// </summary>
        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            this.SetUI();
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        /// <summary>
        /// Validates in order: growth-stage row, card data, upgrade limit, cost table, then cost
        /// values. The first failure returns early with a log or toast, so the popup never opens
        /// with partial data.
        /// </summary>
        public void SetDataWithOpen(KingdomData kingdomData, UnitSummonType unitSummonType)
        {
            // The check reads _kingdomData before the assignment below, so the kingdom table row
            // is fetched only on the first call.
            if (null == _kingdomData)
            {
                _kingdomTableData = TableKingdom.GetData(1);
            }

            _kingdomData = kingdomData;
            _unitSummonType = unitSummonType;

            int kingdomLevel = _kingdomData.kingdomLevel;
            _kingdomInfoTableData = TableKingdomInfo.GetData(kingdomLevel);
            if (null == _kingdomInfoTableData)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, _kingdomInfoTableData is null");
                return;
            }

            _kingdomNonUnitCardData = _kingdomData.GetKingdomNonUnitCardData(unitSummonType);
            if (null == _kingdomNonUnitCardData)
            {
                Debug.LogErrorWithAdditionalData("[KingdomNonUnitUpgradePopup] SetData, _kingdomNonUnitCardData is null. type= ", unitSummonType);
                return;
            }


            int nonUnitUpgradeLimit = 0;
            // Only Camp and Guardian set a limit; any other type keeps the limit at 0, so a level
            // of 0 or more meets it and shows the toast below.
            switch (_unitSummonType)
            {
                case UnitSummonType.Camp:
                    nonUnitUpgradeLimit = _kingdomInfoTableData.campUpgradeLimit;

                    _nonUnitTableNo = _kingdomTableData.kingdomCastleLink;
                    break;
                case UnitSummonType.Guardian:
                    nonUnitUpgradeLimit = _kingdomInfoTableData.guardianUpgradeLimit;

                    _nonUnitTableNo = _kingdomTableData.kingdomGuardianLink;
                    break;
            }

            // At or above the limit for the current growth stage, toast 392 is shown for 0.75 s
            // and the popup stays closed.
            if (_kingdomNonUnitCardData.unitLevel >= nonUnitUpgradeLimit)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(392), 0.75f);
                return;
            }

            TableCustomDataManager.KingdomUnitUpgradeData kingdomUnitUpgradeData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.KingdomUnitUpgradeData>(
               TableCustomDataManager.TableCustomDataType.kKingdomUnitUpgradeData);
            TableKingdomUpgradeCostData tempKingdomNonUnitUpgradeCostData = kingdomUnitUpgradeData.GetKingdomNonUnitUpgradeData(unitSummonType);
            if (null == tempKingdomNonUnitUpgradeCostData)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomNonUnitUpgradeCostData is null");
                return;
            }
            _upgradeGainKingdomExp = 0;
            _upgradeCost = 0;

            // Example: unitLevel 3 reads element 2 of each list, the values for going from level 3
            // to 4.
            int upgradeCostDataIndex = _kingdomNonUnitCardData.unitLevel - 1; // 0은 1렙에 업그레이드에 드는 비용이고 _kingdomNonUnitCardData.unitLevel은 현재 레벨이다.
            // A level greater than the list length would index past the end, so the value stays 0
            // and an error is logged; this makes the zero check below fail.
            if (_kingdomNonUnitCardData.unitLevel > tempKingdomNonUnitUpgradeCostData.upgradeKingdomEXPList.Count)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomUpgradeCostData.upgradeKingdomEXPList is not enough");
            }
            else
            {
                _upgradeGainKingdomExp = tempKingdomNonUnitUpgradeCostData.upgradeKingdomEXPList[upgradeCostDataIndex];
            }
            if (_kingdomNonUnitCardData.unitLevel > tempKingdomNonUnitUpgradeCostData.nextUpgradePointList.Count)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetData, tempKingdomUpgradeCostData.nextUpgradePointList is not enugh");
            }
            else
            {
                _upgradeCost = tempKingdomNonUnitUpgradeCostData.nextUpgradePointList[upgradeCostDataIndex];
            }
            // Either value being 0 shows toast 393 and keeps the popup closed. For example, a
            // 2-entry EXP list with level 3 leaves the EXP at 0.
            if (0 == _upgradeGainKingdomExp || 0 == _upgradeCost)
            {
                MonoSingleton<ToastMessage>.instance.SetMessage(TableUIString.GetUIString(393), 0.75f);
                return;
            }

            OpenDefaultPopup();
        }

        public void SetUpgradeAction(Action<UnitSummonType, WealthType, int> action)
        {
            _nonUnitUpgradeAction = action;
        }

        /// <summary>
        /// Fills two parallel sections from the same card chain (card, info control, unit, stat
        /// control). They differ only in the stat row used: the before section reads
        /// statTableLinkList[level-1] and the after section reads statTableLinkList[level].
        /// </summary>
        private void SetUI()
        {
            if(null == _kingdomNonUnitCardData || null == _kingdomInfoTableData)
            {
                Debug.LogError("[KingdomNonUnitUpgradePopup] SetUI, _kingdomNonUnitCardData and _kingdomInfoTableData is null");
                return;
            }


            int beforeLevel = 0;
            int beforeTableIndex = 0;
            TableCardData tempCardTableData = null;
            TableUnitData tempUnitTableData = null;
            TableUnitStatControlData tempStatControlTableData = null;
            TableUnitStatData tempStatTableData = null;
            TableCardInfoControlData tempInfoTableData = null;

            // Every type other than Camp shows the guardian sprite.
            _nonUnitSprite.spriteName = _unitSummonType == UnitSummonType.Camp ? "castle" : "guardian";


            #region 이전 후
            beforeLevel = _kingdomNonUnitCardData.unitLevel;
            // Level 1 maps to stat link index 0, matching the cost-list indexing in
            // SetDataWithOpen.
            beforeTableIndex = beforeLevel - 1;
            _beforeNonUnitLv.text = beforeLevel.ToString();

            tempCardTableData = TableCard.GetData(_nonUnitTableNo);
            tempInfoTableData = TableCardInfoControl.GetData(tempCardTableData.unitInfo);
            tempUnitTableData = TableUnit.GetData(tempInfoTableData.baseDataUnit);
            tempStatControlTableData = TableUnitStatControl.GetData(tempInfoTableData.baseStat);
            tempStatTableData = TableUnitStat.GetData(tempStatControlTableData.statTableLinkList[beforeTableIndex]);
            // There is one stat row per unitInfoList entry, capped by the number of row objects;
            // extra entries are dropped, and unused rows are hidden by the next loop.
            for (int i = 0; i < tempInfoTableData.unitInfoList.Count; ++i)
            {
                if (i >= _beforeNonUnitStatsDictionary.Count)
                {
                    break;
                }

                _beforeNonUnitStatsDictionary[i].gameObject.SetActive(true);
                _beforeNonUnitStatsDictionary[i].SetData(beforeTableIndex, tempCardTableData, tempUnitTableData, tempStatTableData,
                    null, tempInfoTableData, i);
            }

            for (int i = tempInfoTableData.unitInfoList.Count; i < _beforeNonUnitStatsDictionary.Count; ++i)
            {
                _beforeNonUnitStatsDictionary[i].gameObject.SetActive(false);
            }
            #endregion

            #region 이후
            beforeLevel = _kingdomNonUnitCardData.unitLevel; // 마지막 레벨에는 이쪽에서 최대 레벨을 적용시켜야한다.
            // Example: level 3 shows "3" with stat link 3 in the before section... the before
            // section uses link 2, and this after section shows "4" with link 3.
            beforeTableIndex = beforeLevel;
            _afterNonUnitLv.text = (beforeLevel + 1).ToString();

            // The same card chain is fetched again; only the stat row index differs from the
            // before section.
            tempCardTableData = TableCard.GetData(_nonUnitTableNo);
            tempInfoTableData = TableCardInfoControl.GetData(tempCardTableData.unitInfo);
            tempUnitTableData = TableUnit.GetData(tempInfoTableData.baseDataUnit);
            tempStatControlTableData = TableUnitStatControl.GetData(tempInfoTableData.baseStat);
            tempStatTableData = TableUnitStat.GetData(tempStatControlTableData.statTableLinkList[beforeTableIndex]);
            for (int i = 0; i < tempInfoTableData.unitInfoList.Count; ++i)
            {
                if (i >= _afterNonUnitStatsDictionary.Count)
                {
                    break;
                }

                _afterNonUnitStatsDictionary[i].gameObject.SetActive(true);
                _afterNonUnitStatsDictionary[i].SetData(beforeTableIndex, tempCardTableData,
                    tempUnitTableData, tempStatTableData, null, tempInfoTableData, i);
            }

            for (int i = tempInfoTableData.unitInfoList.Count; i < _afterNonUnitStatsDictionary.Count; ++i)
            {
                _afterNonUnitStatsDictionary[i].gameObject.SetActive(false);
            }
            #endregion


            // Shows the EXP gain with a leading plus, for example "+120".
            _gainKingdomExpLabel.text = "+" + _upgradeGainKingdomExp.ToString();
            _upgradeCostLabel.text = Util.GetPriceStringFromValue(_upgradeCost);


            ulong kingdomPointQuantity = _kingdomData.GetKingdomWealthQuantity(WealthType.KingdomPoint);
            // Owned kingdom points are compared with the cost cast to ulong. For example, 500
            // owned against a cost of 800 turns the label red; the button stays clickable either
            // way.
            _upgradeCostLabel.color = (kingdomPointQuantity >= (ulong)_upgradeCost ? UnityEngine.Color.white : UnityEngine.Color.red);
        }

        /// <summary>
        /// Reports the summon type stored on the card data rather than _unitSummonType. It does
        /// nothing when no card was set or no action was supplied.
        /// </summary>
        private void UpgradeButtonClick()
        {
            if(null == _kingdomNonUnitCardData)
            {
                return;
            }

            if(null != _nonUnitUpgradeAction)
            {
                _nonUnitUpgradeAction(_kingdomNonUnitCardData.unitSummonType, WealthType.KingdomPoint, _upgradeCost);
            }
        }
    }
}

/*
 * Shows the user's new level together with the castle and guardian unit stats before and after the
 * level-up, and plays a dedicated BGM while open. SetData stores both levels and the ladder tier,
 * then calls SetUI. For each of the tier's castle and guardian units, SetUI follows a chain of
 * table lookups from card to info control, unit and stat control data, and reads stat rows at
 * level minus one. Each stat item gets a unit info index found by matching upgrade-use entries
 * against the unit info list. Closing restores whatever BGM was playing when the popup opened.
 */
using System.Collections.Generic;

using QUADABEX;

namespace FENNODEX
{
    public class UserLevelUpPopup : PopupBase
    {
        private enum Parts
        {
            UserLevel = 1,
            CastleStatInfo = 2,
            GuardianStatInfo = 3,
        }

        private enum StatInfoDetailParts
        {
            CurrentStat = 1,
            PlusStat = 2,
        }

        private UILabel _userLevel;
        /// <summary>
        /// SetUI reads these by keys 0 up to Count minus one.
        /// </summary>
        private Dictionary<int, CardInfoSingleStatItem> _castleStatInfoDic;
        private Dictionary<int, CardInfoSingleStatItem> _guardianStatInfoDic;

        private int _prevLevel;
        private int _currLevel;
        private LadderTier _userTier;

        private readonly string _soundName = "up_bgm";

        /// <summary>
        /// OpenPopup captures the playing track here so that ClosePopup can switch back to it.
        /// </summary>
        private string _previousBGMName = string.Empty;

        protected override void OnInitialize()
        {
            _userLevel = GetPart<UILabel>(Parts.UserLevel);
            // parts is indexed directly by the enum values, so the two stat containers come from
            // slots 2 and 3.
            _castleStatInfoDic      = TREE.GetChildList<CardInfoSingleStatItem>(parts[(int)Parts.CastleStatInfo ]);
            _guardianStatInfoDic    = TREE.GetChildList<CardInfoSingleStatItem>(parts[(int)Parts.GuardianStatInfo]);
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);
            _previousBGMName = MonoSingleton<BGMController>.instance.currentPlayingBGM;
            MonoSingleton<BGMController>.instance.SetBGM(_soundName, false, 1f);
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
            MonoSingleton<BGMController>.instance.SetBGM(_previousBGMName, true, 1f);
        }

        public void SetData(int prevLevel, int currLevel, LadderTier tier)
        {
            _prevLevel = prevLevel;
            _currLevel = currLevel;
            _userTier = tier;

            SetUI();
        }

        private void SetUI()
        {
            _userLevel.text = _currLevel.ToString();

            // 성 정보
            TableCardData cardTableData = TableCard.GetData(TableLadderTier.GetCastleUnitNo((int)_userTier));
            TableCardInfoControlData cardInfoControlData = TableCardInfoControl.GetData(cardTableData.unitInfo);
            TableUnitData castleData = TableUnit.GetData(cardInfoControlData.baseDataUnit);
            TableUnitStatControlData statControlData = TableUnitStatControl.GetData(cardInfoControlData.baseStat);
            // Levels are 1-based; for example, prevLevel 4 and currLevel 5 read statTableLinkList
            // entries 3 and 4.
            TableUnitStatData prevStatData = TableUnitStat.GetData(statControlData.statTableLinkList[_prevLevel - 1]);
            TableUnitStatData currStatData = TableUnitStat.GetData(statControlData.statTableLinkList[_currLevel - 1]);
            var upgradeCost = new List<int>();
            // For each non-None upgrade-use type, records the position of its first match in
            // unitInfoList. Types with no match add nothing, so this list can be shorter than
            // cardUpgradeUseList.
            for (int i = 0; i < cardInfoControlData.cardUpgradeUseList.Count; i++)
            {
                var key = cardInfoControlData.cardUpgradeUseList[i];
                if (key == UnitInfoControlType.None)
                    continue;

                for (int j = 0; j < cardInfoControlData.unitInfoList.Count; j++)
                {
                    if (key != cardInfoControlData.unitInfoList[j])
                        continue;
                    
                    // For example, a type found at unitInfoList position 2 adds 2.
                    upgradeCost.Add(j);
                    break;
                }
            }

            // Fills only as many items as both the dictionary and the index list allow; any extra
            // stat items are not touched.
            for (int i = 0; i < _castleStatInfoDic.Count && i < upgradeCost.Count; i++)
            {
                // Each item receives the zero-based previous level and both stat rows, and the
                // last argument is always false here.
                _castleStatInfoDic[i].SetData(_prevLevel - 1, cardTableData, castleData, prevStatData, currStatData, cardInfoControlData, upgradeCost[i], false);
            }
           
            // 수호자 정보
            TableCardData guardianCardTableData = TableCard.GetData(TableLadderTier.GetGuardianUnitNo((int)_userTier));
            TableCardInfoControlData guardianCardInfoControlData = TableCardInfoControl.GetData(guardianCardTableData.unitInfo);
            TableUnitData guardianData = TableUnit.GetData(guardianCardInfoControlData.baseDataUnit);
            TableUnitStatControlData guardianStatControlData = TableUnitStatControl.GetData(guardianCardInfoControlData.baseStat);
            TableUnitStatData guardianPrevStatData = TableUnitStat.GetData(guardianStatControlData.statTableLinkList[_prevLevel - 1]);
            TableUnitStatData guardianCurrStatData = TableUnitStat.GetData(guardianStatControlData.statTableLinkList[_currLevel - 1]);
            // The same list is cleared and reused for the guardian, which goes through the
            // identical lookup chain.
            upgradeCost.Clear();
            for (int i = 0; i < guardianCardInfoControlData.cardUpgradeUseList.Count; i++)
            {
                var key = guardianCardInfoControlData.cardUpgradeUseList[i];
                if (key == UnitInfoControlType.None)
                    continue;

                for (int j = 0; j < guardianCardInfoControlData.unitInfoList.Count; j++)
                {
                    if (key != guardianCardInfoControlData.unitInfoList[j])
                        continue;

                    upgradeCost.Add(j);
                    break;
                }
            }

            for (int i = 0; i < _guardianStatInfoDic.Count && i < upgradeCost.Count; i++)
            {
                _guardianStatInfoDic[i].SetData(_prevLevel - 1, guardianCardTableData, guardianData, guardianPrevStatData, guardianCurrStatData, guardianCardInfoControlData, upgradeCost[i], false);
            }
        }
    }
}

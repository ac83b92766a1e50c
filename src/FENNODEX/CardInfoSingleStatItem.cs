using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One stat row of a card, castle or building info: the stat the info control table lists at
    /// the row's index (its icon sprite is the prefix plus the stat's lower-case name), the mark
    /// that the next level raises it, and an info button for the minions the unit makes.
    /// </summary>
    public class CardInfoSingleStatItem : MonoBehaviour
    {
        public delegate void InfoButtonClickAction(int unitLevel, int unitNextLevel, TableUnitData unitTableData, int unitInfoTableNo, bool isPossibleUpgrade, Vector3 clickWorldPosition);

        private const string STAT_ICON_PREFIX = "icon_stat_";

        private enum Parts
        {
            kStatIcon = 1,
            kUpgradeMark = 2,
            kInfoButton = 3,
        }

        private UISprite _statIcon = null;
        private GameObject _upgradeMark = null;
        private UIButton _infoButton = null;

        private InfoButtonClickAction _infoButtonClickAction = null;

        private TableUnitData _minionUnitTableData = null;
        private TableUnitStatData _statTableData = null;
        private TableUnitStatData _nextStatTableData = null;

        private bool _isInitialize = false;

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>(gameObject);
            _statIcon = parts[(int)Parts.kStatIcon].GetComponent<UISprite>();
            _upgradeMark = parts[(int)Parts.kUpgradeMark];
            _infoButton = parts[(int)Parts.kInfoButton].GetComponent<UIButton>();
            EventDelegate.Add(_infoButton.onClick, InfoButtonClick);

            _isInitialize = true;
        }

        public void SetInfoButtonClickAction(InfoButtonClickAction infoButtonClickAction)
        {
            Initialize();
            _infoButtonClickAction = infoButtonClickAction;
        }

        /// <summary>
        /// statLevelIndex is the 0-based level the stats belong to, infoIndex the row in the info
        /// control table's list. The info button shows only with isShowInfoButton, an action set
        /// and a unit that makes minions.
        /// </summary>
        public void SetData(int statLevelIndex, TableCardData cardTableData, TableUnitData unitTableData, TableUnitStatData statTableData, TableUnitStatData nextStatTableData,
                            TableCardInfoControlData cardInfoControlTableData, int infoIndex, bool isShowInfoButton = true)
        {
            Initialize();

            _statTableData = statTableData;
            _nextStatTableData = nextStatTableData;

            UnitInfoControlType infoControlType = (infoIndex < cardInfoControlTableData.unitInfoList.Count) ? cardInfoControlTableData.unitInfoList[infoIndex] : UnitInfoControlType.None;
            _statIcon.spriteName = STAT_ICON_PREFIX + infoControlType.ToString().ToLower();

            _upgradeMark.SetActive(cardInfoControlTableData.cardUpgradeUseList.Contains(infoControlType) && nextStatTableData != null);

            _minionUnitTableData = (unitTableData == null) ? null : TableUnit.GetData(unitTableData.minionNo);
            _infoButton.gameObject.SetActive(isShowInfoButton && _infoButtonClickAction != null && _minionUnitTableData != null);
        }

        private void InfoButtonClick()
        {
            if (_infoButtonClickAction == null || _minionUnitTableData == null || _statTableData == null)
            {
                return;
            }

            int minionLevel = _statTableData.minionLV;
            int minionNextLevel = (_nextStatTableData == null) ? minionLevel : _nextStatTableData.minionLV;
            _infoButtonClickAction(minionLevel, minionNextLevel, _minionUnitTableData, _minionUnitTableData.no, _nextStatTableData != null, _infoButton.transform.position);
        }
    }
}

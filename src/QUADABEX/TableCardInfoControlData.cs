using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// What a card's info shows: the unit and stat-control rows it reads, the stats listed and the
    /// stats an upgrade raises. Needs columns 0 to 14; a shorter row throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class TableCardInfoControlData
    {
        protected int _no;
        protected int _baseDataUnit;
        protected int _baseStat;
        protected List<UnitInfoControlType> _unitInfoList = new List<UnitInfoControlType>();
        protected List<UnitInfoControlType> _cardUpgradeUseList = new List<UnitInfoControlType>();

        public TableCardInfoControlData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _baseDataUnit = Convert.ToInt32(splitData[1]);
            _baseStat = Convert.ToInt32(splitData[2]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 3; i <= 8; ++i)
            {
                if (splitData[i] != "-1")
                    _unitInfoList.Add((UnitInfoControlType)Convert.ToInt32(splitData[i]));
            }
            for (int i = 9; i <= 14; ++i)
            {
                if (splitData[i] != "-1")
                    _cardUpgradeUseList.Add((UnitInfoControlType)Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public int baseDataUnit { get { return _baseDataUnit; } }
        public int baseStat { get { return _baseStat; } }
        public List<UnitInfoControlType> unitInfoList { get { return _unitInfoList; } }
        public List<UnitInfoControlType> cardUpgradeUseList { get { return _cardUpgradeUseList; } }
    }
}

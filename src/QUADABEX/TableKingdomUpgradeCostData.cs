using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom upgrade rules of one card rarity or one non-card kind (camp, guardian): per level
    /// the cards and points the next level costs and the kingdom exp an upgrade gives. Needs
    /// columns 0 to 48; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableKingdomUpgradeCostData
    {
        protected int _no;
        protected CardRarity _kingdomCardType;
        protected UnitSummonType _kingdomInfoType;
        protected int _maxCardValue;
        protected List<int> _nextUpgradeCardCountList = new List<int>();
        protected List<int> _nextUpgradePointList = new List<int>();
        protected List<int> _upgradeKingdomEXPList = new List<int>();

        public TableKingdomUpgradeCostData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _kingdomCardType = (CardRarity)Convert.ToInt32(splitData[1]);
            _kingdomInfoType = (UnitSummonType)Convert.ToInt32(splitData[2]);
            _maxCardValue = Convert.ToInt32(splitData[3]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 4; i <= 18; ++i)
            {
                if (splitData[i] != "-1")
                    _nextUpgradeCardCountList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 19; i <= 33; ++i)
            {
                if (splitData[i] != "-1")
                    _nextUpgradePointList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 34; i <= 48; ++i)
            {
                if (splitData[i] != "-1")
                    _upgradeKingdomEXPList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public CardRarity kingdomCardType { get { return _kingdomCardType; } }
        public UnitSummonType kingdomInfoType { get { return _kingdomInfoType; } }
        public int maxCardValue { get { return _maxCardValue; } }
        public List<int> nextUpgradeCardCountList { get { return _nextUpgradeCardCountList; } }
        public List<int> nextUpgradePointList { get { return _nextUpgradePointList; } }
        public List<int> upgradeKingdomEXPList { get { return _upgradeKingdomEXPList; } }
    }
}

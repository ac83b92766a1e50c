using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Upgrade rules of one card rarity: the level cap, the cards a maxed card still gathers, and
    /// per level the exp an upgrade gives and the gold the next one costs. Needs columns 0 to 33; a
    /// shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableCardUpgradeCostData
    {
        protected int _no;
        protected CardRarity _rarity;
        protected int _maxLevel;
        protected int _maxCardValue;
        protected List<int> _upgradeEXPList = new List<int>();
        protected List<int> _nextUpgradeCostList = new List<int>();

        public TableCardUpgradeCostData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _rarity = (CardRarity)Convert.ToInt32(splitData[1]);
            _maxLevel = Convert.ToInt32(splitData[2]);
            _maxCardValue = Convert.ToInt32(splitData[3]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 4; i <= 18; ++i)
            {
                if (splitData[i] != "-1")
                    _upgradeEXPList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 19; i <= 33; ++i)
            {
                if (splitData[i] != "-1")
                    _nextUpgradeCostList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public CardRarity rarity { get { return _rarity; } }
        public int maxLevel { get { return _maxLevel; } }
        public int maxCardValue { get { return _maxCardValue; } }
        public List<int> upgradeEXPList { get { return _upgradeEXPList; } }
        public List<int> nextUpgradeCostList { get { return _nextUpgradeCostList; } }
    }
}

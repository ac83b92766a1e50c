using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One kingdom level: the exp it takes, the camp and guardian level caps, and the cards it
    /// opens. Needs columns 0 to 8; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableKingdomInfoData
    {
        protected int _no;
        protected int _kingdomExp;
        protected int _campUpgradeLimit;
        protected int _guardianUpgradeLimit;
        protected List<int> _kingdomLVOpenCardList = new List<int>();

        public TableKingdomInfoData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _kingdomExp = Convert.ToInt32(splitData[1]);
            _campUpgradeLimit = Convert.ToInt32(splitData[2]);
            _guardianUpgradeLimit = Convert.ToInt32(splitData[3]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 4; i <= 8; ++i)
            {
                if (splitData[i] != "-1")
                    _kingdomLVOpenCardList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public int kingdomExp { get { return _kingdomExp; } }
        public int campUpgradeLimit { get { return _campUpgradeLimit; } }
        public int guardianUpgradeLimit { get { return _guardianUpgradeLimit; } }
        public List<int> kingdomLVOpenCardList { get { return _kingdomLVOpenCardList; } }
    }
}

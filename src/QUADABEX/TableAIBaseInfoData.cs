using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The levels an AI plays at for one player level: castle, guardians, and its cards by rarity
    /// (entry 0 is Normal). Needs columns 0 to 7; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableAIBaseInfoData
    {
        protected int _no;
        protected int _aICastleLv;
        protected int _aIGuardianLv;
        protected List<int> _aICardLvList = new List<int>();

        public TableAIBaseInfoData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _aICastleLv = Convert.ToInt32(splitData[1]);
            _aIGuardianLv = Convert.ToInt32(splitData[2]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 3; i <= 7; ++i)
            {
                if (splitData[i] != "-1")
                    _aICardLvList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public int aICastleLv { get { return _aICastleLv; } }
        public int aIGuardianLv { get { return _aIGuardianLv; } }
        public List<int> aICardLvList { get { return _aICardLvList; } }
    }
}

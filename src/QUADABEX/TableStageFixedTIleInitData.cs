using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The tiles of one line that each side holds for the whole battle, numbered from 0 at that
    /// side's own end. Needs columns 0 to 20; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableStageFixedTIleInitData
    {
        protected int _no;
        protected List<int> _team1FixedTileNoList = new List<int>();
        protected List<int> _team2FixedTileNoList = new List<int>();

        public TableStageFixedTIleInitData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 1; i <= 10; ++i)
            {
                if (splitData[i] != "-1")
                    _team1FixedTileNoList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 11; i <= 20; ++i)
            {
                if (splitData[i] != "-1")
                    _team2FixedTileNoList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public List<int> team1FixedTileNoList { get { return _team1FixedTileNoList; } }
        public List<int> team2FixedTileNoList { get { return _team2FixedTileNoList; } }
    }
}

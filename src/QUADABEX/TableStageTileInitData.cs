using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The tiles of one line that each side holds when a battle starts, numbered from 0 at that
    /// side's own end. Needs columns 0 to 20; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableStageTileInitData
    {
        protected int _no;
        protected List<int> _team1TileNoList = new List<int>();
        protected List<int> _team2TileNoList = new List<int>();

        public TableStageTileInitData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 1; i <= 10; ++i)
            {
                if (splitData[i] != "-1")
                    _team1TileNoList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 11; i <= 20; ++i)
            {
                if (splitData[i] != "-1")
                    _team2TileNoList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public List<int> team1TileNoList { get { return _team1TileNoList; } }
        public List<int> team2TileNoList { get { return _team2TileNoList; } }
    }
}

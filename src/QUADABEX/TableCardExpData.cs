using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// Cards needed per level: entry level - 1 is what a card of that level needs to reach the
    /// next. Needs columns 0 to 15; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableCardExpData
    {
        protected int _no;
        protected List<int> _nextLevelExpList = new List<int>();

        public TableCardExpData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 1; i <= 15; ++i)
            {
                if (splitData[i] != "-1")
                    _nextLevelExpList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public List<int> nextLevelExpList { get { return _nextLevelExpList; } }
    }
}

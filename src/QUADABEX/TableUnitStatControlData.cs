using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The stat steps of one unit: entry level - 1 is the stat table number for that level. Needs
    /// columns 0 to 15; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableUnitStatControlData
    {
        protected int _no;
        protected List<int> _statTableLinkList = new List<int>();

        public TableUnitStatControlData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 1; i <= 15; ++i)
            {
                if (splitData[i] != "-1")
                    _statTableLinkList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public List<int> statTableLinkList { get { return _statTableLinkList; } }
    }
}

using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One kingdom filter: its type, the default choice, and the values it offers with their labels
    /// (paired by index). Needs columns 0 to 14; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableKingdomFilterData
    {
        protected int _no;
        protected KingdomFilterType _kingdomFilterType;
        protected int _filterBaseValue;
        protected List<int> _filterValueList = new List<int>();
        protected List<string> _kingdomFilterStringList = new List<string>();

        public TableKingdomFilterData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _kingdomFilterType = (KingdomFilterType)Convert.ToInt32(splitData[1]);
            _filterBaseValue = Convert.ToInt32(splitData[2]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 3; i <= 8; ++i)
            {
                if (splitData[i] != "-1")
                    _filterValueList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 9; i <= 14; ++i)
            {
                if (splitData[i] != "-1")
                    _kingdomFilterStringList.Add(splitData[i]);
            }
        }

        public int no { get { return _no; } }
        public KingdomFilterType kingdomFilterType { get { return _kingdomFilterType; } }
        public int filterBaseValue { get { return _filterBaseValue; } }
        public List<int> filterValueList { get { return _filterValueList; } }
        public List<string> kingdomFilterStringList { get { return _kingdomFilterStringList; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// kingdomFilterStringList.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            for (int i = 0; i < _kingdomFilterStringList.Count && i < localizeString.Count; ++i)
                _kingdomFilterStringList[i] = localizeString[i];
        }
    }
}

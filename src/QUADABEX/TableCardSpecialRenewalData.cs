using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// The specials of one card: slot counts, the category types and names, and the special cards
    /// with the category slot each belongs to (paired by index). Needs columns 0 to 29; a shorter
    /// row throws IndexOutOfRangeException.
    /// </summary>
    public class TableCardSpecialRenewalData
    {
        protected int _no;
        protected int _baseCardIndex;
        protected int _specialDefaultValue;
        protected int _specialSlotMaxValue;
        protected int _playerAddSlotActivateValue;
        protected int _kingdomAddSlotActivateValue;
        protected List<SpecialType> _specialTypeList = new List<SpecialType>();
        protected List<string> _specialSlotNameList = new List<string>();
        protected List<int> _specialSlotLinkList = new List<int>();
        protected List<int> _specialUnitLinkList = new List<int>();

        public TableCardSpecialRenewalData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _baseCardIndex = Convert.ToInt32(splitData[1]);
            _specialDefaultValue = Convert.ToInt32(splitData[2]);
            _specialSlotMaxValue = Convert.ToInt32(splitData[3]);
            _playerAddSlotActivateValue = Convert.ToInt32(splitData[4]);
            _kingdomAddSlotActivateValue = Convert.ToInt32(splitData[5]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 6; i <= 9; ++i)
            {
                if (splitData[i] != "-1")
                    _specialTypeList.Add((SpecialType)Convert.ToInt32(splitData[i]));
            }
            for (int i = 10; i <= 13; ++i)
            {
                if (splitData[i] != "-1")
                    _specialSlotNameList.Add(splitData[i]);
            }
            for (int i = 14; i <= 21; ++i)
            {
                if (splitData[i] != "-1")
                    _specialSlotLinkList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 22; i <= 29; ++i)
            {
                if (splitData[i] != "-1")
                    _specialUnitLinkList.Add(Convert.ToInt32(splitData[i]));
            }
        }

        public int no { get { return _no; } }
        public int baseCardIndex { get { return _baseCardIndex; } }
        public int specialDefaultValue { get { return _specialDefaultValue; } }
        public int specialSlotMaxValue { get { return _specialSlotMaxValue; } }
        public int playerAddSlotActivateValue { get { return _playerAddSlotActivateValue; } }
        public int kingdomAddSlotActivateValue { get { return _kingdomAddSlotActivateValue; } }
        public List<SpecialType> specialTypeList { get { return _specialTypeList; } }
        public List<string> specialSlotNameList { get { return _specialSlotNameList; } }
        public List<int> specialSlotLinkList { get { return _specialSlotLinkList; } }
        public List<int> specialUnitLinkList { get { return _specialUnitLinkList; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// specialSlotNameList.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            for (int i = 0; i < _specialSlotNameList.Count && i < localizeString.Count; ++i)
                _specialSlotNameList[i] = localizeString[i];
        }
    }
}

using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One battle setting of a stage (the plunder difficulties): its name, mode, explanation and
    /// the deck it asks for (rarity and count pairs by index). Needs columns 0 to 9; a shorter row
    /// throws IndexOutOfRangeException.
    /// </summary>
    public class TableStageControlData
    {
        protected int _no;
        protected string _name;
        protected BattleModeType _battleModeType;
        protected List<CardRarity> _cardTypeMinLimitList = new List<CardRarity>();
        protected List<int> _cardMinLimitList = new List<int>();
        protected string _plunderExplanation;

        public TableStageControlData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _name = splitData[1];
            _battleModeType = (BattleModeType)Convert.ToInt32(splitData[2]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 3; i <= 5; ++i)
            {
                if (splitData[i] != "-1")
                    _cardTypeMinLimitList.Add((CardRarity)Convert.ToInt32(splitData[i]));
            }
            for (int i = 6; i <= 8; ++i)
            {
                if (splitData[i] != "-1")
                    _cardMinLimitList.Add(Convert.ToInt32(splitData[i]));
            }
            _plunderExplanation = splitData[9];
        }

        public int no { get { return _no; } }
        public string name { get { return _name; } }
        public BattleModeType battleModeType { get { return _battleModeType; } }
        public List<CardRarity> cardTypeMinLimitList { get { return _cardTypeMinLimitList; } }
        public List<int> cardMinLimitList { get { return _cardMinLimitList; } }
        public string plunderExplanation { get { return _plunderExplanation; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// name, plunderExplanation.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _name = localizeString[0];
            _plunderExplanation = localizeString[1];
        }
    }
}

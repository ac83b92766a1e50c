using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One loading-screen tip. Needs columns 0 to 1; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableGameTipData
    {
        protected int _no;
        protected string _gameTipString;

        public TableGameTipData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _gameTipString = splitData[1];
        }

        public int no { get { return _no; } }
        public string gameTipString { get { return _gameTipString; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// gameTipString.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _gameTipString = localizeString[0];
        }
    }
}

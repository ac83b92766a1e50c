using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One help entry: its place in the menu (0 or less hides it), its menu name and its text.
    /// Needs columns 0 to 3; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableHelpData
    {
        protected int _no;
        protected int _listOrder;
        protected string _listName;
        protected string _explanationString;

        public TableHelpData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _listOrder = Convert.ToInt32(splitData[1]);
            _listName = splitData[2];
            _explanationString = splitData[3];
        }

        public int no { get { return _no; } }
        public int listOrder { get { return _listOrder; } }
        public string listName { get { return _listName; } }
        public string explanationString { get { return _explanationString; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// listName, explanationString.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _listName = localizeString[0];
            _explanationString = localizeString[1];
        }
    }
}

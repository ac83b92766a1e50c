using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One help page: its button (link type, icon, name) and the run of help entries it lists.
    /// Needs columns 0 to 5; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableHelpControlData
    {
        protected int _no;
        protected TableHelpControl.LinkType _helpLinkType;
        protected string _listImage;
        protected string _helpListName;
        protected int _listValue;
        protected int _detailDataBeginNo;

        public TableHelpControlData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _helpLinkType = (TableHelpControl.LinkType)Convert.ToInt32(splitData[1]);
            _listImage = splitData[2];
            _helpListName = splitData[3];
            _listValue = Convert.ToInt32(splitData[4]);
            _detailDataBeginNo = Convert.ToInt32(splitData[5]);
        }

        public int no { get { return _no; } }
        public TableHelpControl.LinkType helpLinkType { get { return _helpLinkType; } }
        public string listImage { get { return _listImage; } }
        public string helpListName { get { return _helpListName; } }
        public int listValue { get { return _listValue; } }
        public int detailDataBeginNo { get { return _detailDataBeginNo; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// helpListName.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _helpListName = localizeString[0];
        }
    }
}

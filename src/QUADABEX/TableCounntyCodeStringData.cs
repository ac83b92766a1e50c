using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One location a player or kingdom can choose, with its name. Needs columns 0 to 1; a shorter
    /// row throws IndexOutOfRangeException.
    /// </summary>
    public class TableCounntyCodeStringData
    {
        protected int _no;
        protected string _locationString;

        public TableCounntyCodeStringData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _locationString = splitData[1];
        }

        public int no { get { return _no; } }
        public string locationString { get { return _locationString; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// locationString.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _locationString = localizeString[0];
        }
    }
}

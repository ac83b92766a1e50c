using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One error message the client shows by itself. Needs columns 0 to 1; a shorter row throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class TableContentsClientErrorData
    {
        protected int _no;
        protected string _message;

        public TableContentsClientErrorData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _message = splitData[1];
        }

        public int no { get { return _no; } }
        public string message { get { return _message; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// message.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _message = localizeString[0];
        }
    }
}

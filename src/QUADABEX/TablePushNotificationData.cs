using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One local notification: the id it is registered under, its delay in seconds, its title and
    /// text. Needs columns 0 to 4; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TablePushNotificationData
    {
        protected int _no;
        protected int _registerID;
        protected int _secondValue;
        protected string _title;
        protected string _contents;

        public TablePushNotificationData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _registerID = Convert.ToInt32(splitData[1]);
            _secondValue = Convert.ToInt32(splitData[2]);
            _title = splitData[3];
            _contents = splitData[4];
        }

        public int no { get { return _no; } }
        public int registerID { get { return _registerID; } }
        public int secondValue { get { return _secondValue; } }
        public string title { get { return _title; } }
        public string contents { get { return _contents; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// title, contents.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _title = localizeString[0];
            _contents = localizeString[1];
        }
    }
}

using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One item box of 806_ItemBox: its names and images, how it hands out items, and its rewards
    /// with their chances (paired by index). Needs columns 0 to 19; a shorter row throws
    /// IndexOutOfRangeException.
    /// </summary>
    public class TableItemBoxData
    {
        protected int _no;
        protected string _itemBoxString;
        protected string _itemBoxRoute;
        protected string _itemBoxImageName;
        protected string _itemBoxPackRoute;
        protected string _itemBoxPackImageName;
        protected string _itemBoxPackSoundName;
        protected ItemProvideType _itemProvideType;
        protected int _itemProvideTypeValue;
        protected List<int> _rewardLinkList = new List<int>();
        protected List<float> _itemProbabilityList = new List<float>();
        protected string _itemBoxDatailsString;

        public TableItemBoxData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _itemBoxString = splitData[1];
            _itemBoxRoute = splitData[2];
            _itemBoxImageName = splitData[3];
            _itemBoxPackRoute = splitData[4];
            _itemBoxPackImageName = splitData[5];
            _itemBoxPackSoundName = splitData[6];
            _itemProvideType = (ItemProvideType)Convert.ToInt32(splitData[7]);
            _itemProvideTypeValue = Convert.ToInt32(splitData[8]);
            // List columns are optional slots: "-1" marks an empty one and is skipped, so a
            // list holds only the filled slots, in column order.
            for (int i = 9; i <= 13; ++i)
            {
                if (splitData[i] != "-1")
                    _rewardLinkList.Add(Convert.ToInt32(splitData[i]));
            }
            for (int i = 14; i <= 18; ++i)
            {
                if (splitData[i] != "-1")
                    _itemProbabilityList.Add(Convert.ToSingle(splitData[i]));
            }
            _itemBoxDatailsString = splitData[19];
        }

        public int no { get { return _no; } }
        public string itemBoxString { get { return _itemBoxString; } }
        public string itemBoxRoute { get { return _itemBoxRoute; } }
        public string itemBoxImageName { get { return _itemBoxImageName; } }
        public string itemBoxPackRoute { get { return _itemBoxPackRoute; } }
        public string itemBoxPackImageName { get { return _itemBoxPackImageName; } }
        public string itemBoxPackSoundName { get { return _itemBoxPackSoundName; } }
        public ItemProvideType itemProvideType { get { return _itemProvideType; } }
        public int itemProvideTypeValue { get { return _itemProvideTypeValue; } }
        public List<int> rewardLinkList { get { return _rewardLinkList; } }
        public List<float> itemProbabilityList { get { return _itemProbabilityList; } }
        public string itemBoxDatailsString { get { return _itemBoxDatailsString; } }

        /// <summary>
        /// Takes the text from the localized row, whose columns after the number are, in order:
        /// itemBoxString, itemBoxDatailsString.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
            _itemBoxString = localizeString[0];
            _itemBoxDatailsString = localizeString[1];
        }
    }
}

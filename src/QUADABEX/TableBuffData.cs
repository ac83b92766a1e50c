using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One shop buff: its kind, the value it applies and its icon. Needs columns 0 to 4; a shorter
    /// row throws IndexOutOfRangeException.
    /// </summary>
    public class TableBuffData
    {
        protected int _no;
        protected ShopBuffType _buffType;
        protected float _buffApplyInfoValue;
        protected string _buffUIRoute;
        protected string _buffIconName;

        public TableBuffData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _buffType = (ShopBuffType)Convert.ToInt32(splitData[1]);
            _buffApplyInfoValue = Convert.ToSingle(splitData[2]);
            _buffUIRoute = splitData[3];
            _buffIconName = splitData[4];
        }

        public int no { get { return _no; } }
        public ShopBuffType buffType { get { return _buffType; } }
        public float buffApplyInfoValue { get { return _buffApplyInfoValue; } }
        public string buffUIRoute { get { return _buffUIRoute; } }
        public string buffIconName { get { return _buffIconName; } }
    }
}

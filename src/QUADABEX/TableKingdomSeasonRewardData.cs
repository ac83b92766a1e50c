using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One season reward band: a rank range, or a percentage range when the type is Percentage.
    /// Needs columns 0 to 3; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableKingdomSeasonRewardData
    {
        protected int _no;
        protected RankCalculateType _rankCalculateType;
        protected float _seasonRankMin;
        protected float _seasonRankMax;

        public TableKingdomSeasonRewardData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _rankCalculateType = (RankCalculateType)Convert.ToInt32(splitData[1]);
            _seasonRankMin = Convert.ToSingle(splitData[2]);
            _seasonRankMax = Convert.ToSingle(splitData[3]);
        }

        public int no { get { return _no; } }
        public RankCalculateType rankCalculateType { get { return _rankCalculateType; } }
        public float seasonRankMin { get { return _seasonRankMin; } }
        public float seasonRankMax { get { return _seasonRankMax; } }
    }
}

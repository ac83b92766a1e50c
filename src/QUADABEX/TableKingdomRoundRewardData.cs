using System;
using System.Collections.Generic;

namespace QUADABEX
{
    /// <summary>
    /// One round reward band: a rank range, or a percentage range when the type is Percentage.
    /// Needs columns 0 to 3; a shorter row throws IndexOutOfRangeException.
    /// </summary>
    public class TableKingdomRoundRewardData
    {
        protected int _no;
        protected RankCalculateType _rankCalculateType;
        protected float _roundRankMin;
        protected float _roundRankMax;

        public TableKingdomRoundRewardData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            _rankCalculateType = (RankCalculateType)Convert.ToInt32(splitData[1]);
            _roundRankMin = Convert.ToSingle(splitData[2]);
            _roundRankMax = Convert.ToSingle(splitData[3]);
        }

        public int no { get { return _no; } }
        public RankCalculateType rankCalculateType { get { return _rankCalculateType; } }
        public float roundRankMin { get { return _roundRankMin; } }
        public float roundRankMax { get { return _roundRankMax; } }
    }
}

/*
 * Holds one achievement's progress record: its table number, detail table number, count,
 * completion flag and next refresh time, all read-only from outside. The constructor sets the
 * values once, and afterwards only UpdateData replaces them, using a record that has the same
 * table number.
 */
namespace FENNODEX
{
    using UnityEngine;
    using QUADABEX;

    public class AchievementData
    {
        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private int _detailTableNo = 0;
        public int detailTableNo { get { return _detailTableNo; } }

        private int _count = 0;
        public int count { get { return _count; } }

        private bool _isComplete = false;
        public bool isComplete { get { return _isComplete; } }

        private double _nextRefreshTime = 0;
        public double nextRefreshTime { get { return _nextRefreshTime; } }

        public AchievementData(int tableNo_, int detailTableNo_, int count_, bool isComplete_, double nextRefreshTime_)
        {
            _tableNo = tableNo_;
            _detailTableNo = detailTableNo_;
            _count = count_;
            _isComplete = isComplete_;
            _nextRefreshTime = nextRefreshTime_;
        }

        /// <summary>
        /// Overwrites every field except the table number with the given record's values. If the
        /// table numbers differ, it logs an error and leaves this record unchanged.
        /// </summary>
        public void UpdateData(AchievementData achievementData)
        {
            if (_tableNo != achievementData.tableNo)
            {
                QUADABEX.Debug.LogError("[AchienemnetData] UpdateData, tableNo not equal to achievementData.tableNo");
                return;
            }

            _detailTableNo = achievementData.detailTableNo;
            _count = achievementData.count;
            _isComplete = achievementData.isComplete;
            _nextRefreshTime = achievementData.nextRefreshTime;
        }
    }
}

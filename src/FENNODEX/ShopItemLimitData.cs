/*
 * Tracks a per-user purchase count for one shop table entry and the time that count resets.
 * ConvertToData builds it from a response, and UpdateData refreshes the count and reset time from
 * another record for the same table number.
 */
namespace FENNODEX
{
    using UnityEngine;

    public class ShopItemLimitData
    {
        private ulong _userNo = 0;
        public ulong userNo { get { return _userNo; } }

        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private int _count = 0;
        public int count { get { return _count; } }

        private string _resetTime = string.Empty;
        public string resetTime { get { return _resetTime; } }

        public ShopItemLimitData(ulong userNo_, int tableNo_, int count_, string resetTime_)
        {
            _userNo = userNo_;
            _tableNo = tableNo_;
            _count = count_;
            _resetTime = resetTime_;
        }

        /// <summary>
        /// Returns null for a null response; the user number is read as a 64-bit value and the
        /// reset time is kept as a string.
        /// </summary>
        public static ShopItemLimitData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            ulong userNo = res.DecodeUInt64("userNo");
            int tableNo = res.DecodeInt("tableNo");
            int count = res.DecodeInt("count");
            string resetTime = res.DecodeStr("resetTime");

            ShopItemLimitData shopItemLimitData = new ShopItemLimitData(userNo, tableNo, count, resetTime);

            return shopItemLimitData;
        }

        /// <summary>
        /// Matches only on table number, not user number, and on a mismatch logs and keeps the
        /// current values. The user number never changes after construction.
        /// </summary>
        public void UpdateData(ShopItemLimitData shopItemLimitData)
        {
            if (tableNo != shopItemLimitData.tableNo)
            {
                QUADABEX.Debug.LogError("[ShopItemLimitData] UpdateData, tableNo not equal.");
                return;
            }

            _count = shopItemLimitData.count;
            _resetTime = shopItemLimitData.resetTime;
        }
    }
}

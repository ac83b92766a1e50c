/*
 * Holds a read-only record of one owned item: its number, table number, quantity, and expiry and
 * next-available times kept as the strings the server sent. ConvertToData reads these from a
 * response and returns null for a null one.
 */
namespace FENNODEX
{
    using UnityEngine;

    public class ItemData
    {
        private ulong _no = 0;
        public ulong no { get { return _no; } }

        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private int _quantity = 0;
        public int quantity { get { return _quantity; } }

        /// <summary>
        /// Times are not parsed here; they stay in whatever string form the response carried.
        /// </summary>
        private string _expireTime = string.Empty;
        public string expireTime { get { return _expireTime; } }

        private string _nextAvailableTime = string.Empty;
        public string nextAvailableTime { get { return _nextAvailableTime; } }

        public ItemData(ulong no_, int tableNo_, int quantity_, string expireTime_, string nextAvailableTime_)
        {
            _no = no_;
            _tableNo = tableNo_;
            _quantity = quantity_;
            _expireTime = expireTime_;
            _nextAvailableTime = nextAvailableTime_;
        }

        public static ItemData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            // Each field comes from the response key of the same name, and the item number is read
            // as a 64-bit unsigned value.
            ulong no = res.DecodeUInt64("no");
            int tableNo = res.DecodeInt("tableNo");
            int quantity = res.DecodeInt("quantity");
            string expireTime = res.DecodeStr("expireTime");
            string nextAvailableTime = res.DecodeStr("nextAvailableTime");

            ItemData itemData = new ItemData(no, tableNo, quantity, expireTime, nextAvailableTime);

            return itemData;
        }
    }
}

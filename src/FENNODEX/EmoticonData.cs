/*
 * Holds one emoticon's table number and whether it is in use. ConvertToData builds it from a
 * server response, and UpdateData refreshes the flag from a newer record.
 */
namespace FENNODEX
{
    using UnityEngine;

    public class EmoticonData
    {
        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private bool _isUsed = false;
        public bool isUsed { get { return _isUsed; } }

        public EmoticonData(int tableNo_, bool isUsed_)
        {
            _tableNo = tableNo_;
            _isUsed = isUsed_;
        }

        /// <summary>
        /// Returns null for a null response; the table number comes from the tableNo key and the
        /// flag from the used key.
        /// </summary>
        public static EmoticonData ConvertToData(HTTPResponse res)
        {
            if (null == res)
            {
                return null;
            }

            int tableNo = res.DecodeInt("tableNo");
            bool isUsed = res.DecodeBool("used");

            EmoticonData pakEmoticonData = new EmoticonData(tableNo, isUsed);

            return pakEmoticonData;
        }

        /// <summary>
        /// Copies only the used flag, and only when the incoming record is non-null and has the
        /// same table number. Either failure is logged and leaves this record unchanged.
        /// </summary>
        public void UpdateData(EmoticonData emoticonData)
        {
            if (null == emoticonData)
            {
                QUADABEX.Debug.LogError("[EmoticonData] UpdateData, emoticonData is null");
                return;
            }

            if (_tableNo != emoticonData.tableNo)
            {
                QUADABEX.Debug.LogError("[EmoticonData] UpdateData, _tableNo not equal to emoticonData.tableNo");
                return;
            }

            _isUsed = emoticonData.isUsed;
        }
    }
}

namespace FENNODEX
{
    /// <summary>
    /// A booster pack in one of the user's pack slots: the pack's table number, whether its
    /// opening timer runs (unlocked) and the unix time it can be opened.
    /// </summary>
    public class BoosterData
    {
        private int _slotNo = 0;
        public int slotNo { get { return _slotNo; } }

        private int _tableNo = 0;
        public int tableNo { get { return _tableNo; } }

        private bool _isUnlocked = false;
        public bool isUnlocked { get { return _isUnlocked; } }

        private string _openTime = string.Empty;
        public string openTime { get { return _openTime; } }

        public BoosterData(int slotNo_, int tableNo_, bool isUnlocked_, string openTime_)
        {
            _slotNo = slotNo_;
            _tableNo = tableNo_;
            _isUnlocked = isUnlocked_;
            _openTime = openTime_;
        }

        /// <summary>
        /// An ad slot's pack is not unlocked by the user: it runs as soon as the slot holds a pack
        /// (table number above 0).
        /// </summary>
        public static BoosterData ConvertToData(HTTPResponse res, bool isAdsSlot)
        {
            if (null == res)
            {
                return null;
            }

            int slotNo = res.DecodeInt("slotNo");
            int tableNo = res.DecodeInt("tableNo");
            bool isUnlocked = isAdsSlot ? tableNo > 0 : res.DecodeBool("isUnlocked");
            string openTime = res.DecodeStr("openTime");

            return new BoosterData(slotNo, tableNo, isUnlocked, openTime);
        }
    }
}

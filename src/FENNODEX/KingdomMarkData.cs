using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One part of a kingdom's mark as the server lists it: which part, its table number, and
    /// whether the kingdom has it in use.
    /// </summary>
    public class KingdomMarkData
    {
        private LogoType _logoType = LogoType.NONE;
        private int _tableNo = 0;
        private bool _used = false;

        public KingdomMarkData(LogoType logoType_, int tableNo_, bool used_)
        {
            _logoType = logoType_;
            _tableNo = tableNo_;
            _used = used_;
        }

        public LogoType logoType { get { return _logoType; } }
        public int tableNo { get { return _tableNo; } }
        public bool used { get { return _used; } }

        public static KingdomMarkData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomMarkData((LogoType)res.DecodeInt("logoType"), res.DecodeInt("tableNo"), res.DecodeBool("used"));
        }
    }
}

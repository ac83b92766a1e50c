/*
 * Holds one kingdom's count of topped seasons for the hall of fame and builds it from a server
 * reply. ConvertToData reads the kingdom's number, name and "topRankCount" by key and gets the
 * mark dictionary from FENNODEXUtil.GetKingdomMarkTableNoDictionary. It passes all four to a
 * constructor that only stores them for the read-only properties.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// A kingdom of the hall of fame with the number of seasons it has topped.
    /// </summary>
    public class KingdomTopRankCountData
    {
        private ulong _kingdomNo = 0;
        private string _kingdomName = string.Empty;
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary = null;
        private int _topRankCount = 0;

        public KingdomTopRankCountData(ulong kingdomNo_, string kingdomName_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_, int topRankCount_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            _topRankCount = topRankCount_;
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }
        public int topRankCount { get { return _topRankCount; } }

        public static KingdomTopRankCountData ConvertToData(HTTPResponse res)
        {
            // A null reply gives null, so the caller must check before using the result.
            if (res == null)
            {
                return null;
            }

            return new KingdomTopRankCountData(res.DecodeUInt64("kingdomNo"), res.DecodeStr("kingdomName"), FENNODEXUtil.GetKingdomMarkTableNoDictionary(res), res.DecodeInt("topRankCount"));
        }
    }
}

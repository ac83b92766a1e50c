/*
 * Holds one season-top record of the hall of fame and builds it from a server reply. ConvertToData
 * reads each field out of an HTTPResponse by key and hands them, in the constructor's order, to a
 * constructor that only stores them. The kingdom mark dictionary comes from
 * FENNODEXUtil.GetKingdomMarkTableNoDictionary, read from the same reply. The season dates are
 * read with DecodeStr and kept as strings, not parsed into times.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// The kingdom that topped one ended season, as the hall of fame lists it: the season with its
    /// dates (unix times in milliseconds), the kingdom's number, name, mark and king, and its score.
    /// </summary>
    public class KingdomSeasonTopRankData
    {
        private ulong _seasonNo = 0;
        private string _startTime = string.Empty;
        private string _endTime = string.Empty;
        private ulong _kingdomNo = 0;
        private string _kingdomName = string.Empty;
        /// <summary>
        /// Has no default dictionary of its own and holds exactly what the constructor receives.
        /// </summary>
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary = null;
        private string _kingNickName = string.Empty;
        private int _score = 0;

        public KingdomSeasonTopRankData(ulong seasonNo_, string startTime_, string endTime_, ulong kingdomNo_, string kingdomName_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_, string kingNickName_, int score_)
        {
            _seasonNo = seasonNo_;
            _startTime = startTime_;
            _endTime = endTime_;
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            _kingNickName = kingNickName_;
            _score = score_;
        }

        public ulong seasonNo { get { return _seasonNo; } }
        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }
        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }
        public string kingNickName { get { return _kingNickName; } }
        public int score { get { return _score; } }

        public static KingdomSeasonTopRankData ConvertToData(HTTPResponse res)
        {
            // A null reply yields null rather than an object of defaults, so callers of
            // ConvertToData must check the result before reading it.
            if (res == null)
            {
                return null;
            }

            // The king's nickname is read from the key "kingNick", which differs from the property
            // name kingNickName.
            return new KingdomSeasonTopRankData(res.DecodeUInt64("seasonNo"), res.DecodeStr("startTime"), res.DecodeStr("endTime"),
                                                res.DecodeUInt64("kingdomNo"), res.DecodeStr("kingdomName"), FENNODEXUtil.GetKingdomMarkTableNoDictionary(res),
                                                res.DecodeStr("kingNick"), res.DecodeInt("score"));
        }
    }
}

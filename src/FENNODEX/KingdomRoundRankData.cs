/*
 * Holds one round's score for a kingdom. ConvertToData reads it from the response fields
 * roundIndex, startTime, endTime and score, and returns null for a null response. The times stay
 * the strings the server sent and nothing here parses them.
 */
namespace FENNODEX
{
    /// <summary>
    /// A kingdom's score in one round of a season, with the round's dates (unix times in
    /// milliseconds).
    /// </summary>
    public class KingdomRoundRankData
    {
        private int _roundIndex = 0;
        private string _startTime = string.Empty;
        private string _endTime = string.Empty;
        private int _score = 0;

        public KingdomRoundRankData(int roundIndex_, string startTime_, string endTime_, int score_)
        {
            _roundIndex = roundIndex_;
            _startTime = startTime_;
            _endTime = endTime_;
            _score = score_;
        }

        public int roundIndex { get { return _roundIndex; } }
        public string startTime { get { return _startTime; } }
        public string endTime { get { return _endTime; } }
        public int score { get { return _score; } }

        /// <summary>
        /// The entry is built once here and has no update method, so a newer score needs a new
        /// object.
        /// </summary>
        public static KingdomRoundRankData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            return new KingdomRoundRankData(res.DecodeInt("roundIndex"), res.DecodeStr("startTime"), res.DecodeStr("endTime"), res.DecodeInt("score"));
        }
    }
}

/*
 * Holds one of a season's top kingdoms, with its per-round results, and builds it from a server
 * reply. ConvertToData first turns each element of the reply's "rounds" array into a
 * KingdomRoundRankData through that type's own ConvertToData. It then reads the kingdom's fields
 * by key and hands everything to a constructor that only stores it. The round list is kept as the
 * same List instance, so a change made through kingdomRoundRankDataList is seen by anyone holding
 * this object.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// One of a season's top kingdoms in the hall of fame's season page: the kingdom, its season
    /// rank and score, and its score in each round.
    /// </summary>
    public class KingdomSeasonTopRankDetailData
    {
        private ulong _kingdomNo = 0;
        private string _kingdomName = string.Empty;
        private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary = null;
        private string _kingNickName = string.Empty;
        private int _rank = 0;
        private int _score = 0;
        /// <summary>
        /// The constructor overwrites this initializer, so the field holds whatever list the caller
        /// passed. ConvertToData always passes a non-null list, which is empty when the reply has
        /// no rounds.
        /// </summary>
        private List<KingdomRoundRankData> _kingdomRoundRankDataList = new List<KingdomRoundRankData>();

        public KingdomSeasonTopRankDetailData(ulong kingdomNo_, string kingdomName_, Dictionary<LogoType, int> kingdomMarkTableNoDictionary_, string kingNickName_, int rank_, int score_, List<KingdomRoundRankData> kingdomRoundRankDataList_)
        {
            _kingdomNo = kingdomNo_;
            _kingdomName = kingdomName_;
            _kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
            _kingNickName = kingNickName_;
            _rank = rank_;
            _score = score_;
            _kingdomRoundRankDataList = kingdomRoundRankDataList_;
        }

        public ulong kingdomNo { get { return _kingdomNo; } }
        public string kingdomName { get { return _kingdomName; } }
        public Dictionary<LogoType, int> kingdomMarkTableNoDictionary { get { return _kingdomMarkTableNoDictionary; } }
        public string kingNickName { get { return _kingNickName; } }
        public int rank { get { return _rank; } }
        public int score { get { return _score; } }
        public List<KingdomRoundRankData> kingdomRoundRankDataList { get { return _kingdomRoundRankDataList; } }

        /// <summary>
        /// The rounds come in the reply's "rounds" array, in the server's order.
        /// </summary>
        public static KingdomSeasonTopRankDetailData ConvertToData(HTTPResponse res)
        {
            if (res == null)
            {
                return null;
            }

            // Built before the constructor call, so a reply without rounds still produces an empty
            // list rather than null.
            List<KingdomRoundRankData> kingdomRoundRankDataList = new List<KingdomRoundRankData>();
            HTTPResponse[] rounds = res.DecodeArr("rounds");
            // A null array is treated as no rounds, and the loop is skipped.
            if (rounds != null)
            {
                for (int i = 0; i < rounds.Length; ++i)
                {
                    // Order is preserved: element i of "rounds" becomes entry i of the list. For
                    // example, an array of 3 rounds gives entries 0, 1 and 2 in the same order.
                    kingdomRoundRankDataList.Add(KingdomRoundRankData.ConvertToData(rounds[i]));
                }
            }

            return new KingdomSeasonTopRankDetailData(res.DecodeUInt64("kingdomNo"), res.DecodeStr("kingdomName"), FENNODEXUtil.GetKingdomMarkTableNoDictionary(res),
                                                      res.DecodeStr("kingNick"), res.DecodeInt("rank"), res.DecodeInt("score"), kingdomRoundRankDataList);
        }
    }
}

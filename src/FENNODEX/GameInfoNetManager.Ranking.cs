/*
 * Fetches the current or previous player rankings for a battle mode. The two public methods differ
 * only in the request path and both go through SendPlayerRanking. SendPlayerRanking decodes the
 * reply into the full ranking list, the top ranking list, the user's own entry and the league
 * schedules, and passes all four to one delegate.
 */
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        /// <summary>
        /// The two ranking lists share a type, so swapping them in a call would compile without
        /// notice. The user's entry may be null.
        /// </summary>
        public delegate void PlayerRankingDelegate(List<PlayerRankingData> playerRankingDataList, List<PlayerRankingData> topPlayerRankingDataList, PlayerRankingData userPlayerRankingData, List<LeagueScheduleData> leagueScheduleDataList);

        // The reply: "rankings", "topRankings", the user's "myRanking" and the league "schedules".
        public void RequestPlayerRanking(BattleModeType battleModeType, string searchText, int locationType, PlayerRankingDelegate responseAction)
        {
            // The current and previous rankings share every request field and the same decoding.
            SendPlayerRanking("player/ranking", battleModeType, searchText, locationType, responseAction);
        }

        public void RequestPrevPlayerRanking(BattleModeType battleModeType, string searchText, int locationType, PlayerRankingDelegate responseAction)
        {
            SendPlayerRanking("prev/player/ranking", battleModeType, searchText, locationType, responseAction);
        }

        private void SendPlayerRanking(string path, BattleModeType battleModeType, string searchText, int locationType, PlayerRankingDelegate responseAction)
        {
            HTTPRequest request = CreateRequest(path);
            // The mode is sent as an integer under the key "battleType".
            request.EncodeInt("battleType", (int)battleModeType);
            request.EncodeStr("searchText", searchText);
            request.EncodeInt("locationType", locationType);
            Send(request, (HTTPResponse res) =>
            {
                List<LeagueScheduleData> leagueScheduleDataList = new List<LeagueScheduleData>();
                HTTPResponse[] schedules = res.DecodeArr("schedules");
                // If the reply has no "schedules", the caller gets an empty list, not null.
                if (schedules != null)
                {
                    foreach (HTTPResponse schedule in schedules)
                    {
                        leagueScheduleDataList.Add(LeagueScheduleData.ConvertToData(schedule));
                    }
                }

                // If "myRanking" is missing, the user's entry becomes null, for example when the
                // user is not ranked in this list.
                PlayerRankingData userPlayerRankingData = res.IsEmpty("myRanking") ? null : PlayerRankingData.ConvertToData(res.DecodeDic()["myRanking"]);
                // The full list is decoded first and passed first, then the top list, matching the
                // delegate's order.
                responseAction(DecodePlayerRankingDataList(res, "rankings"), DecodePlayerRankingDataList(res, "topRankings"), userPlayerRankingData, leagueScheduleDataList);
            });
        }

        /// <summary>
        /// A missing key gives an empty list. For example, a reply without "topRankings" hands the
        /// caller an empty topPlayerRankingDataList, not null.
        /// </summary>
        private static List<PlayerRankingData> DecodePlayerRankingDataList(HTTPResponse res, string key)
        {
            List<PlayerRankingData> result = new List<PlayerRankingData>();
            HTTPResponse[] rankings = res.DecodeArr(key);
            if (rankings != null)
            {
                foreach (HTTPResponse ranking in rankings)
                {
                    result.Add(PlayerRankingData.ConvertToData(ranking));
                }
            }

            return result;
        }
    }
}

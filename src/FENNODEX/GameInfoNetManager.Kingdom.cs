using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public partial class GameInfoNetManager
    {
        public delegate void KingdomRankingDelegate(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData);
        public delegate void PrevKingdomRankingDelegate(List<KingdomScheduleData> kingdomScheduleDataList, List<KingdomRankingData> topRankKingdomRankingDataList, List<KingdomRankingData> kingdomRankingDataList, KingdomRankingData playerKingdomRankingData, int totalRoundCount);

        /// <summary>
        /// Reads the reply's "kingdom" into the pooled KingdomData of that number, so views holding
        /// it see the change, or pools it as new.
        /// </summary>
        private KingdomData ApplyKingdomData(HTTPResponse res)
        {
            if (res.IsEmpty("kingdom"))
            {
                return null;
            }

            KingdomData kingdomData = KingdomData.ConvertToData(res.DecodeDic()["kingdom"]);
            KingdomData pooledKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomData.kingdomNo);
            if (pooledKingdomData != null)
            {
                pooledKingdomData.UpdateData(kingdomData);
                return pooledKingdomData;
            }

            GSingleton<KingdomDataPoolManager>.instance.AddKingdomData(kingdomData);
            return kingdomData;
        }

        private static List<T> DecodeList<T>(HTTPResponse res, string key, System.Func<HTTPResponse, T> convert)
        {
            List<T> result = new List<T>();
            HTTPResponse[] array = res.DecodeArr(key);
            if (array != null)
            {
                foreach (HTTPResponse element in array)
                {
                    result.Add(convert(element));
                }
            }

            return result;
        }

        // The reply: "kingdom" and "isBanishedUser". With isUsePooledData a pooled kingdom is
        // answered without a request.
        public void RequestKingdomInfo(ulong kingdomNo, System.Action<KingdomData, bool> responseAction, bool isUsePooledData)
        {
            if (isUsePooledData)
            {
                KingdomData pooledKingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(kingdomNo);
                if (pooledKingdomData != null)
                {
                    responseAction(pooledKingdomData, false);
                    return;
                }
            }

            HTTPRequest request = CreateRequest("kingdom/info");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            Send(request, (HTTPResponse res) => responseAction(ApplyKingdomData(res), res.DecodeBool("isBanishedUser")));
        }

        // The reply: "kingdom" and the member's new "memberType".
        public void RequestKingdomMemberSetType(ulong kingdomNo, ulong memberUserNo, int memberType, System.Action<int> responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/member/set/type");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeUInt64("memberUserNo", memberUserNo);
            request.EncodeInt("memberType", memberType);
            Send(request, (HTTPResponse res) =>
            {
                ApplyKingdomData(res);
                responseAction(res.DecodeInt("memberType"));
            });
        }

        public void RequestKingdomMemberBanish(ulong kingdomNo, ulong memberUserNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/member/banish");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeUInt64("memberUserNo", memberUserNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyKingdomData(res);
                responseAction();
            });
        }

        // Accepts or denies a user asking to join; the reply's "kingdom" has the user off the
        // waiting list (and among the members when accepted). The message server tells the
        // members (KingdomJoinAccept, KingdomJoinReject).
        public void RequestKingdomJoinApprove(ulong kingdomNo, ulong joinUserNo, bool isApprove, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/join/approve");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeUInt64("joinUserNo", joinUserNo);
            request.EncodeBool("isApprove", isApprove);
            Send(request, (HTTPResponse res) =>
            {
                ApplyKingdomData(res);
                responseAction();
            });
        }

        public void RequestKingdomNonUnitUpgrade(ulong kingdomNo, UnitSummonType unitSummonType, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/non/unit/upgrade");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeInt("unitSummonType", (int)unitSummonType);
            Send(request, (HTTPResponse res) =>
            {
                ApplyKingdomData(res);
                ApplyUserChanges(res);
                responseAction();
            });
        }

        // The reply: "schedules", "topRankings", "rankings" and the user's kingdom "myRanking".
        public void RequestKingdomRanking(string searchText, int searchType, int sortType, int locationType, KingdomRankingDelegate responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/ranking");
            request.EncodeStr("searchText", searchText);
            request.EncodeInt("searchType", searchType);
            request.EncodeInt("sortType", sortType);
            request.EncodeInt("locationType", locationType);
            Send(request, (HTTPResponse res) =>
            {
                responseAction(DecodeList(res, "schedules", KingdomScheduleData.ConvertToData), DecodeList(res, "topRankings", KingdomRankingData.ConvertToData),
                               DecodeList(res, "rankings", KingdomRankingData.ConvertToData), res.IsEmpty("myRanking") ? null : KingdomRankingData.ConvertToData(res.DecodeDic()["myRanking"]));
            });
        }

        // As the current ranking, with the season's "totalRoundCount".
        public void RequestPrevKingdomRanking(string searchText, int searchType, int locationType, PrevKingdomRankingDelegate responseAction)
        {
            HTTPRequest request = CreateRequest("prev/kingdom/ranking");
            request.EncodeStr("searchText", searchText);
            request.EncodeInt("searchType", searchType);
            request.EncodeInt("locationType", locationType);
            Send(request, (HTTPResponse res) =>
            {
                responseAction(DecodeList(res, "schedules", KingdomScheduleData.ConvertToData), DecodeList(res, "topRankings", KingdomRankingData.ConvertToData),
                               DecodeList(res, "rankings", KingdomRankingData.ConvertToData), res.IsEmpty("myRanking") ? null : KingdomRankingData.ConvertToData(res.DecodeDic()["myRanking"]),
                               res.DecodeInt("totalRoundCount"));
            });
        }

        // The reply: "seasonTopRanks" and "topRankCounts".
        public void RequestKingdomHallOfFameRanking(System.Action<List<KingdomSeasonTopRankData>, List<KingdomTopRankCountData>> responseAction)
        {
            Send(CreateRequest("kingdom/hall/of/fame/ranking"), (HTTPResponse res) =>
            {
                responseAction(DecodeList(res, "seasonTopRanks", KingdomSeasonTopRankData.ConvertToData), DecodeList(res, "topRankCounts", KingdomTopRankCountData.ConvertToData));
            });
        }

        // The reply: "seasonTopRankDetails".
        public void RequestKingdomHallOfFameDetailRanking(ulong seasonNo, System.Action<List<KingdomSeasonTopRankDetailData>> responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/hall/of/fame/detail/ranking");
            request.EncodeUInt64("seasonNo", seasonNo);
            Send(request, (HTTPResponse res) => responseAction(DecodeList(res, "seasonTopRankDetails", KingdomSeasonTopRankDetailData.ConvertToData)));
        }

        // The reply: the new "kingdom" and the user's paid "wealth".
        public void RequestKingdomCreate(string kingdomName, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/create");
            request.EncodeStr("kingdomName", kingdomName);
            Send(request, (HTTPResponse res) =>
            {
                SetUserKingdom(res);
                ApplyKingdomData(res);
                ApplyUserChanges(res);
                responseAction();
            });
        }

        /// <summary>
        /// The player is now a member of the reply's "kingdom": its number, name and mark as my-info
        /// gives them, and its chat channels are joined.
        /// </summary>
        private void SetUserKingdom(HTTPResponse res)
        {
            KingdomBaseData kingdomBaseData = KingdomBaseData.ConvertToData(res.DecodeDic()["kingdom"]);
            GSingleton<StorageUser>.instance.userData.SetKingdomBaseDataLink(ref kingdomBaseData);
            GSingleton<StorageUser>.instance.JoinKingdomChannel();
        }

        // The reply: the "kingdoms" found, each as KingdomSimpleInfoData reads it.
        public void RequestKingdomSearch(string searchText, KingdomSearchType searchType, System.Action<List<KingdomSimpleInfoData>> responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/search");
            request.EncodeStr("searchText", searchText);
            request.EncodeInt("searchType", (int)searchType);
            Send(request, (HTTPResponse res) => responseAction(DecodeList(res, "kingdoms", KingdomSimpleInfoData.ConvertToData)));
        }

        // Joins an open kingdom or asks to join one that approves its members. The reply holds the
        // "kingdom" when the player is its member at once, and nothing while the king decides.
        public void RequestKingdomJoin(ulong kingdomNo, KingdomJoinType joinType, System.Action<KingdomData> responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/join");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeInt("joinType", (int)joinType);
            Send(request, (HTTPResponse res) =>
            {
                if (res.IsEmpty("kingdom") == false)
                {
                    SetUserKingdom(res);
                }

                responseAction(ApplyKingdomData(res));
            });
        }

        // Puts a kingdom card into a slot (from 0) of a kingdom deck; the reply holds the "kingdom".
        public void RequestKingdomDeckChange(ulong kingdomNo, int deckIdx, int cardIdx, ulong cardNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/deck/change");
            request.EncodeUInt64("kingdomNo", kingdomNo);
            request.EncodeInt("deckIdx", deckIdx);
            request.EncodeInt("cardIdx", cardIdx);
            request.EncodeUInt64("cardNo", cardNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyKingdomData(res);
                responseAction();
            });
        }

        // Gives a card to a member's donation request (the chat message's sequence); the reply
        // carries the donor's changed "cards".
        public void RequestKingdomIndividualDonation(ulong sequence, ulong cardNo, System.Action responseAction)
        {
            HTTPRequest request = CreateRequest("kingdom/individual_donation/donate");
            request.EncodeUInt64("sequence", sequence);
            request.EncodeUInt64("cardNo", cardNo);
            Send(request, (HTTPResponse res) =>
            {
                ApplyUserChanges(res);
                responseAction();
            });
        }
    }
}

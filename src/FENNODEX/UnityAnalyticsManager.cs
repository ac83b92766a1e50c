using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
namespace FENNODEX
{
	/// <summary>
	/// Singleton that sends custom analytics events; every event shares one field dictionary, which
	/// is rebuilt per send.
	/// </summary>
	public class UnityAnalyticsManager : GSingleton<UnityAnalyticsManager>
	{
		public enum LogType // 현재 추적중인 로그 종류들
		{
			Battle = 1, // 대전 진입 이벤트 로그
            ShopBuy, // 상점 아이템 구매 로그
			BattleCard, // 대전급 별 유저 선택 카드 목록 로그
            IndivisualCardDonate, // 카드 낱장 기부 로그
            IndivisualCardDonationRequest, // 카드 낱장 기부 요청 로그
            BattleTraining, // 대전 연습 로그
            BattleCancel, // 대전 파인딩 중 이탈 로그
		}

		/// <summary>
		/// The event name is this prefix plus the LogType member name, so renaming a member changes
		/// the event name sent.
		/// </summary>
		private const string ANALYTICS_EVENT_NAME_PREFIX		= "CNALog_"; // CN Analytics' EventName

		private Dictionary<string, object> _analyticsDataDictionary = new Dictionary<string, object>(); // Log Data

		/// <summary>
		/// Callers must have passed IsAnalyticsSendAble first, which empties the dictionary.
		/// Dictionary.Add throws on a duplicate key, so callers must not add userNo, userLevel,
		/// userTier or unixTime themselves.
		/// </summary>
		private void SendAnalytics(LogType logType)
		{
			ulong userNo	= 0; // 유저 고유 코드
			int userLevel	= 0; // 유저 레벨
			QUADABEX.LadderTier userTier = QUADABEX.LadderTier.NONE; // 유저 티어

			// With no user data loaded, the event still goes out with userNo 0, level 0 and tier
			// NONE.
			UserData userData = GSingleton<StorageUser>.instance.userData;
			if (userData != null)
			{
				userNo = userData.userNo;
				userLevel = userData.level;
				userTier = userData.tier;
			}

			_analyticsDataDictionary.Add("userNo", userNo);
			_analyticsDataDictionary.Add("userLevel", userLevel);
			_analyticsDataDictionary.Add("userTier", userTier);

			DateTime currentServerDateTime = GSingleton<ServerTimeManager>.instance.GetServerTime(ServerType.kLobby);
			// The converted value is divided by 1000 and truncated, e.g. 12345678 becomes
			// 12345.678, then 12345.
			double currentTimestamp = Util.ConvertDateTimeToUnixTime(currentServerDateTime) / 1000d;
			long unixTime = (long)currentTimestamp;
			_analyticsDataDictionary.Add("unixTime", unixTime);

			UnityEngine.Analytics.Analytics.CustomEvent(ANALYTICS_EVENT_NAME_PREFIX + logType.ToString(), _analyticsDataDictionary);
		}

        /// <summary>
        /// 대전 로그를 전송
        /// </summary>
        /// <param name="battleModeType"></param>
        /// <param name="matchingWaitTime"></param>
		public void SendBattleLog(QUADABEX.BattleModeType battleModeType, float matchingWaitTime)
		{
			if (!IsAnalyticsSendAble())
				return;

			_analyticsDataDictionary.Add("BattleModeType", battleModeType); // 대전 모드 종류
			_analyticsDataDictionary.Add("MatchingTime", matchingWaitTime); // 매칭 대기 시간

			SendAnalytics(LogType.Battle);
		}

        /// <summary>
        /// 대전 연습 로그 전송
        /// </summary>
        public void SendBattleTrainingLog()
        {
			if (!IsAnalyticsSendAble())
				return;

            SendAnalytics(LogType.BattleTraining);
        }

        /// <summary>
        /// 대전 파인딩 취소하여 이탈 로그를 전송
        /// </summary>
        /// <param name="battleModeType"></param>
        /// <param name="matchingWaitTime"></param>
        public void SendBattleCancelLog(QUADABEX.BattleModeType battleModeType, float matchingWaitTime)
        {
            if (!IsAnalyticsSendAble())
                return;

            _analyticsDataDictionary.Add("BattleModeType", battleModeType); // 대전 모드 종류
            _analyticsDataDictionary.Add("MatchingTime", matchingWaitTime); // 대전 취소까지 걸린 시간

            SendAnalytics(LogType.BattleCancel);
        }

        /// <summary>
        /// 대전급 별 유저 덱 정보 로그를 전송
        /// </summary>
        /// <param name="deckInfoItemList"></param>
        public void SendBattleCardLog(QUADABEX.BattleModeType battleModeType, List<DeckInfoItem> deckInfoItemList)
		{
			if (!IsAnalyticsSendAble())
				return;

			StringBuilder sb = new StringBuilder();
			sb.Append('[');
			CardData cardData = null;
			for (int i = 0; i < deckInfoItemList.Count; i++)
			{
				cardData = deckInfoItemList[i].cardData;
				if (cardData == null)
					continue;

				sb.Append(cardData.tableNo);
				if (i < deckInfoItemList.Count - 1)
					sb.Append(',');
			}
			sb.Append(']');
			_analyticsDataDictionary.Add("DeckCardTableNos", sb.ToString()); // 카드 목록 문자열
			_analyticsDataDictionary.Add("BattleModeType", battleModeType); // 대전 모드 종류
			SendAnalytics(UnityAnalyticsManager.LogType.BattleCard);
		}

        /// <summary>
        /// 상점 아이템 구매 로그 전송
        /// </summary>
        /// <param name="shopItemPackTableNo"></param>
        public void SendShopBuyLog(int shopItemPackTableNo)
        {
            if (!IsAnalyticsSendAble())
                return;

            _analyticsDataDictionary.Add("ShopItemPackTableNo", shopItemPackTableNo);
            SendAnalytics(LogType.ShopBuy);
        }

        /// <summary>
        /// 카드 낱장 기부 로그 전송
        /// </summary>
        /// <param name="cardTableNo"></param>
        public void SendIndivisualCardDonateLog(int cardTableNo)
		{
			if (!IsAnalyticsSendAble())
				return;

			_analyticsDataDictionary.Add("CardTableNo", cardTableNo);
			SendAnalytics(LogType.IndivisualCardDonate);
		}

		/// <summary>
		/// 카드 낱장 기부 요청 로그 전송
		/// </summary>
		/// <param name="cardTableNo"></param>
		public void SendIndivisualCardDonationRequestLog(int cardTableNo)
		{
			if (!IsAnalyticsSendAble())
				return;

			_analyticsDataDictionary.Add("CardTableNo", cardTableNo);
			SendAnalytics(LogType.IndivisualCardDonationRequest);
		}

		/// <summary>
		/// Returns false outside live builds and in debug builds. Otherwise it clears the shared
		/// dictionary, so it must run before any field is added.
		/// </summary>
		private bool IsAnalyticsSendAble()
		{
			if (!GSingleton<PJConfigHandler>.instance.IsLive() || GSingleton<PJConfigHandler>.instance.IsDebug())
				return false;

			_analyticsDataDictionary.Clear();
			return true;
		}
	}
}

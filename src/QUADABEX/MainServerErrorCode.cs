/*
 * Maps every server error to a fixed int code in one enum, with NONE = 0 meaning no error. Each
 * member has an explicit value, so adding a member never shifts the others, but changing an
 * existing number changes what that integer means. The codes fall into numeric blocks. Most blocks
 * open with a base member ending in 000 or 00, and the members after it count up by one. Casting
 * an int that no member uses still gives a value, but it has no name, and ToString returns its
 * digits.
 */
namespace QUADABEX
{
	/// <summary>
	/// 서버 에러 코드 열거자 
	/// </summary>
	public enum MainServerErrorCode
	{
		// 에러 없음
		NONE = 0,
		/// <summary>
		/// Codes 1 to 11 are general failures that sit outside every server block. NONE above is 0,
		/// which is also what default(MainServerErrorCode) gives, so a field that was never
		/// assigned reads as no error.
		/// </summary>
		UnknownError = 1,
		ServerInternalError = 2,
		DatabaseError = 3,
		MySQLError = 4,
		RedisError = 5,
		HTTPRequestFailed = 6,
		PJTableError = 7,
		LogError = 8,
		S3UploadFail = 9,
		S3DownloadFail = 10,
		InvalidContentType = 11,

		// Main Server Error
		MainServerCommonError = 1000,
		/// <summary>
		/// Codes 1001 to 1021 follow the 1000 base one by one. A test like code / 1000 == 1 picks
		/// out this block and nothing else, since 1000 to 1999 holds only these members.
		/// </summary>
		UserNoRequired = 1001,
		InvalidUserNo = 1002,
		AnotherUsersKey = 1003,
		KeyRequired = 1004,
		InvalidKey = 1005,
		KeyExpired = 1006,
		ContentsNotAvailable = 1007,
		ContentsOff = 1008,
		EventDataRequired = 1009,
		InvalidEventData = 1010,
		NotStartedEvent = 1011,
		NickHasProhibitedWord = 1012,
		NotSetNickYet = 1013,
		SameAsCurrentNick = 1014,
		LevelRequired = 1015,
		InvalidLevel = 1016,
		NotEnoughTier = 1017,
		HashKeyRequired = 1018,
		DifferentHashKey = 1019,
		ServerInMaintenanceMode = 1020,
		EventIsntInProgress = 1021,

		// Login Server Error
		LoginServerError = 2000,
		/// <summary>
		/// Codes 2001 to 2030 follow the 2000 base without a gap. They cover required fields,
		/// sign-in results, nickname, OS, push and block states.
		/// </summary>
		GoogleAuthCodeRequired = 2001,
		GoogleIDTokenRequired = 2002,
		GoogleAuthFailed = 2003,
		FacebookIDRequired = 2004,
		FacebookAccessTokenRequired = 2005,
		FacebookAuthFailed = 2006,
		AppleGameCenterIDRequired = 2007,
		PublicKeyURLRequired = 2008,
		SignatureRequired = 2009,
		SaltRequired = 2010,
		TimestampRequired = 2011,
		AppleGameCenterAuthFailed = 2012,
		UDIDRequired = 2013,
		LoginTypeDifferent = 2014,
		NicknameRequired = 2015,
		DuplicateNickname = 2016,
		NicknameTooLong = 2017,
		AlreadySetNickname = 2018,
		UserIDRequired = 2019,
		InvalidUserID = 2020,
		OSTypeRequired = 2021,
		InvalidOSType = 2022,
		InvalidPushType = 2023,
		InvalidPushStatus = 2024,
		PushRegIDRequired = 2025,
		NotSignedUser = 2026,
		PermanentlyBlockedUser = 2027,
		BlockedUser = 2028,
		ForceBindRequired = 2029,
		IsntGuestUser = 2030,

		// Billing Server Error
		BillingServerError = 3000,
		/// <summary>
		/// Codes 3001 to 3028 are the billing block. Dividing any of them, or the 3000 base, by
		/// 1000 gives 3.
		/// </summary>
		MarketTypeRequired = 3001,
		InvalidMarketType = 3002,
		SKURequired = 3003,
		InvalidSKU = 3004,
		SKUNotMatchedWithTableNo = 3005,
		OrderIDTokenRequired = 3006,
		InvalidOrderIDToken = 3007,
		ReceiptRequired = 3008,
		InvalidReceipt = 3009,
		TransactionIDRequired = 3010,
		InvalidTransactionID = 3011,
		OtherUsersOrderID = 3012,
		CantUseOrderIDForThisMarket = 3013,
		OrderIDAlreadyUsed = 3014,
		DifferentSKU = 3015,
		DifferentQuantity = 3016,
		DifferentBundleID = 3017,
		DifferentUser = 3018,
		NotVerifiedYet = 3019,
		AlreadyProvideItem = 3020,
		AlreadyProceededVerification = 3021,
		GoogleAPIError = 3022,
		GooglePurchaseCancelled = 3023,
		GoogleAlraedyConsumed = 3024,
		AppleAPIError = 3025,
		AppleVerificationFailed = 3026,
		OrderIDRequired = 3027,
		AlreadyVerifiedByOtherUser = 3028,

		// Lobby Server Error
		LobbyServerError = 4000,
		/// <summary>
		/// The 4000s split again by hundreds. After 4001 to 4015 come card (4100s), deck (4200s),
		/// kingdom (4300s), booster pack (4400s), ranking (4500s), wealth (4600s), quest (4700s),
		/// shop (4800s) and costume (4900s), each opening at its x00 base. Dividing by 1000 lumps
		/// all of these into 4, while dividing by 100 separates them: 4006 gives 40 and 4108 gives
		/// 41.
		/// </summary>
		CallGetUserFirst = 4001,
		AnotherUserNoRequired = 4002,
		InvalidAnotherUserNo = 4003,
		NotEnoughLevel = 4004,
		NotEnoughLadderPoint = 4005,
		NotEnoughGold = 4006,
		NotEnoughWealthQuantity = 4007,
		InvalidTier = 4008,
		TierRequired = 4009,
		ResultTypeRequired = 4010,
		MatchingTokenRequired = 4011,
		TilePointRequired = 4012,
		InvalidResultType = 4013,
		InvalidTilePoint = 4014,
		CantUseCheat = 4015,

		// Card Contents Error
		CardContentsError = 4100,
		/// <summary>
		/// Card codes run 4101 to 4112. For example, 4108 / 100 = 41, which is the card block.
		/// </summary>
		CardNoRequired = 4101,
		InvalidCardNo = 4102,
		MaxCardLevel = 4103,
		NotEnoughCardQuantity = 4104,
		InvalidCardTableNo = 4105,
		InvalidCardLevel = 4106,
		InvalidCardQuantity = 4107,
		NotHasCard = 4108,
		UnitSummonTypeRequired = 4109,
		InvalidUnitSummonType = 4110,
		ExceedMaxCardQuantity = 4111,
		HasMaxQuantity = 4112,

		// Deck Contents Error 
		DeckContentsError = 4200,
		/// <summary>
		/// The deck block is short: only 4201 to 4205 follow its base.
		/// </summary>
		DeckIndexRequired = 4201,
		CardIndexRequired = 4202,
		InvalidCardIndex = 4203,
		InvalidDeckIndex = 4204,
		AlreadySetInDeck = 4205,

		// Kingdom Contents Error
		KingdomContentsError = 4300,
		/// <summary>
		/// Codes 4301 to 4327 form the first kingdom block. The separate block at 7300 holds
		/// further kingdom codes, so kingdom errors span two ranges.
		/// </summary>
		KingdomNoRequired = 4301,
		InvalidKingdomNo = 4302,
		KingdomNameRequired = 4303,
		KingdomNameTooLong = 4304,
		KingdomJoinTypeRequired = 4305,
		InvalidKingdomJoinType = 4306,
		KingdomLocationRequired = 4307,
		InvalidKingdomLocation = 4308,
		AlreadyInAnotherKingdom = 4309,
		ClosedKingdom = 4310,
		MaxKingdomMember = 4311,
		BanishmemtPenaltyTimeNotOver = 4312,
		NotJoinedKingdom = 4313,
		MemberTypeNotAuthorized = 4314,
		BanishedUserNoRequired = 4315,
		AppliedUserNoRequired = 4316,
		NotApliedUser = 4317,
		AppliedAnotherKingdom = 4318,
		AlreadyAcceptedUser = 4319,
		InvitedUserNoRequired = 4320,
		NotInvitedUser = 4321,
		AlreadyInvitedUser = 4322,
		KingdomMemberTypeRequired = 4323,
		InvalidKingdomMemberType = 4324,
		DisbandedKingdom = 4325,
		MaxWaitMemberCount = 4326,
		KingdomDescriptionHasProhibitedWord = 4327,

		// Booster Pack Contents Error
		BoosterPackContentsError = 4400,
		/// <summary>
		/// Booster pack codes run 4401 to 4411.
		/// </summary>
		PackNoRequired = 4401,
		InvalidPackNo = 4402,
		OtehrPackUnlocked = 4403,
		AlreadyUnlockedPack = 4404,
		AlreadyOpenedPack = 4405,
		NotUnlockedPack = 4406,
		NotBeenOpenTimeYet = 4407,
		NotEnoughTilePoint = 4408,
		NotActivatedYet = 4409,
		FullBoosterPackSlot = 4410,
		UseCandyRequired = 4411,

		// Ranking Contents Error
		RankingContentsError = 4500,
		/// <summary>
		/// The ranking block has four codes, 4501 to 4504, as two required and invalid pairs.
		/// </summary>
		LocationTypeRequired = 4501,
		InvalidLocationType = 4502,
		SortTypeRequired = 4503,
		InvalidSortType = 4504,

		// Wealth Contetns Error
		WealthContentsError = 4600,
		/// <summary>
		/// Wealth codes run 4601 to 4607, with the Max limits at 4605 to 4607.
		/// </summary>
		InvalidWealthType = 4601,
		InvalidWealthQuantity = 4602,
		WealthTypeRequired = 4603,
		WealthQuantityRequired = 4604,
		MaxGoldQuantity = 4605,
		MaxCandyQuantity = 4606,
		MaxWealthQuantity = 4607,

		// Quest Contetns Error
		QuestContentsError = 4700,
		/// <summary>
		/// Quest codes run 4701 to 4704.
		/// </summary>
		QuestTableNoRequired = 4701,
		InvalidQuestTableNo = 4702,
		NotAttainObjective = 4703,
		AlreadyCompletedQuest = 4704,

		// Shop Contetns Error
		ShopContentsError = 4800,
		/// <summary>
		/// Shop codes run 4801 to 4817.
		/// </summary>
		CanNotBuy = 4801,
		DifferentCardTableNo = 4802,
		CantNotBuyInThisTier = 4803,
		ShopItemPackTableNoRequired = 4804,
		InvalidShopItemPackTableNo = 4805,
		CountRequired = 4806,
		CardTableNoRequired = 4807,
		NotExposedItem = 4808,
		CantNotBuyUsingCash = 4809,
		CantBuyDirectly = 4810,
		InvalidOrderID = 4811,
		ShopItemTableNoRequired = 4812,
		InvalidShopItemTableNo = 4813,
		ItemLimitReached = 4814,
		TimeToRefresh = 4815,
		InvalidShopCardIdx = 4816,
		DisabledProduct = 4817,

		// Costume Contetns Error
		CostumeContentsError = 4900,
		/// <summary>
		/// Costume codes run 4901 to 4907.
		/// </summary>
		CanNotUseCostume = 4901,
		NotHasCostume = 4902,
		CanNotuseCostumeForThisCard = 4903,
		AlreadyUsedCostume = 4904,
		MaxSlotCount = 4905,
		SlotIdxRequired = 4906,
		InvalidSlotIdx = 4907,

		// Tutorial Contetns Error
		TutorialContentsError = 5000,
		/// <summary>
		/// Tutorial codes run 5001 to 5006. The 5000 base is the only other member in the 5000s, so
		/// 5007 to 5999 have no names.
		/// </summary>
		TutorialTableNoRequired = 5001,
		InvalidTutorialTableNo = 5002,
		AlreadyCompletedTutorial = 5003,
		NotCompletePreviousTutorial = 5004,
		ExceedTutorialWinCount = 5005,
		TutorialNotReached = 5006,

		// Plunder Contents Error
		LobbyServerPlunderError = 6000,
		/// <summary>
		/// The 6000 block holds just three codes, 6001 to 6003.
		/// </summary>
		NotAvailableCardSeason = 6001,
		NotAvailableCardRarity = 6002,
		NotAvailableCardLevel = 6003,

		// Replay Contetns Error
		ReplayContentsError = 7000,
		/// <summary>
		/// Replay codes run 7001 to 7016, the first of the hundred-wide blocks in the 7000s.
		/// </summary>
		ReplayFileRequired = 7001,
		ReplayTokenRequired = 7002,
		InvalidReplayFileContentType = 7003,
		InvalidReplayTokenContentType = 7004,
		InvalidReplayToken = 7005,
		ReplayFileNameRequired = 7006,
		InvalidReplayFileName = 7007,
		ReplaySharingTypeRequired = 7008,
		BattleTypeRequired = 7009,
		ReplayUserInfoListRequired = 7010,
		ReplayScoreInfoListRequired = 7011,
		ReplayCommentRequired = 7012,
		InvalidReplayType = 7013,
		InvalidBattleType = 7014,
		TargetUserNoRequired = 7015,
		InvalidReplayData = 7016,

		// Emoticon Contetns Error
		EmoticonContentsError = 7100,
		/// <summary>
		/// Emoticon codes run 7101 to 7104.
		/// </summary>
		EmoticonTableNoRequired = 7101,
		InvalidEmoticonTableNo = 7102,
		NotHasEmoticon = 7103,
		AlreadyUsingEmoticon = 7104,

		// Item Contetns Error
		ItemContentsError = 7200,
		/// <summary>
		/// Item codes run 7201 to 7204.
		/// </summary>
		NotAvailableThisTime = 7201,
		CantUseThisItem = 7202,
		ItemTableNoRequired = 7203,
		InvalidItemTableNo = 7204,

		// New Kingdom Contetns Error
		NewKingdomContentsError = 7300,
		/// <summary>
		/// New kingdom codes start at 7301 and run without a gap to 7407, which makes this the
		/// longest block in the enum.
		/// </summary>
		MarkPatternRequired = 7301,
		MarkPatternColorRequired = 7302,
		MarkSymbolRequired = 7303,
		MarkSymbolColorRequired = 7304,
		MarkBorderRequired = 7305,
		KingdomJoinConditionLVRequired = 7306,
		KingdomJoinConditionTierRequired = 7307,
		KingdomMaxMemberCountRequired = 7308,
		KingdomDescriptionRequired = 7309,
		InvalidKingdomJoinConditionLV = 7310,
		InvalidKingdomJoinConditionTier = 7311,
		InvalidKingdomMaxMemberCount = 7312,
		InvalidMarkPattern = 7313,
		CantUseMarkPatternInThisLevel = 7314,
		CantUseMarkPatternWhenCreateKingdom = 7315,
		InvalidMarkPatternColor = 7316,
		CantUseMarkPatternColorInThisLevel = 7317,
		CantUseMarkPatternColorWhenCreateKingdom = 7318,
		InvalidMarkSymbol = 7319,
		CantUseMarkSymbolInThisLevel = 7320,
		CantUseMarkSymbolWhenCreateKingdom = 7321,
		InvalidMarkSymbolColor = 7322,
		CantUseMarkSymbolColorInThisLevel = 7323,
		CantUseMarkSymbolColorWhenCreateKingdom = 7324,
		InvalidMarkBorder = 7325,
		CantUseMarkBorderInThisLevel = 7326,
		CantUseMarkBorderWhenCreateKingdom = 7327,
		KingdomNameHasProhibitedWord = 7328,
		KingdomDescriptionTooLong = 7329,
		NotReachedRejoinTimeYet = 7330,
		KingdomMemberUserNoRequired = 7331,
		DifferentKingdom = 7332,
		InvalidInvitedUserNo = 7333,
		KingdomSearchTypeRequired = 7334,
		InvalidKingdomSearchType = 7335,
		KingdomLevelRequired = 7336,
		KingdomScoreRequired = 7337,
		KingdomMemberCountRequired = 7338,
		OnlyCanJoinRequired = 7339,
		InvalidKingdomLevel = 7340,
		InvalidKingdomScore = 7341,
		InvalidKingdomMemberCount = 7342,
		LowerThanCurrentKingdomMemberCount = 7343,
		NotHasThisMarkPattern = 7344,
		NotHasThisMarkPatternColor = 7345,
		NotHasThisMarkSymbol = 7346,
		NotHasThisMarkSymbolColor = 7347,
		NotHasThisMarkBorder = 7348,
		CantOpenedInThisLevel = 7349,
		AlreadyOpenedKingdomCard = 7350,
		NotEnoughKingdomWealthQuantity = 7351,
		NotOpenedKingdomCard = 7352,
		MaxKingdomCardLevel = 7353,
		NotEnoughKingdomCardQuantity = 7354,
		AlreadyCancelLikeToThisCard = 7355,
		AlreadyLikedKingdomCard = 7356,
		NotLeftAnyLikeCount = 7357,
		IgnoreScheduleRequired = 7358,
		AlreadySetToKingdomDeck = 7359,
		ExceedKingdomCardMaxQuantity = 7360,
		CantDonateToKingdomYet = 7361,
		CantDonateCardInThisRarity = 7362,
		ExceedKingdomDonationLimit = 7363,
		ExceedKingdomDonationTotalLimit = 7364,
		MaxKingdomNonUnitCardLevel = 7365,
		KingdomSkinTypeRequired = 7366,
		KingdomSkinTableNoRequired = 7367,
		InvalidKingdomSkinType = 7368,
		InvalidKingdomSkinTableNo = 7369,
		AlreadyBoughtKingdomSkin = 7370,
		NotEnoughKingdomLevel = 7371,
		NotHasKingdomKingdomSkin = 7372,
		AlreadyUsedKingdomSkin = 7373,
		MaxKingdomLevel = 7374,
		NotEnoughKingdomExp = 7375,
		KingdomLogoTypeRequired = 7376,
		KingdomLogoTableNoRequired = 7377,
		InvalidKingdomLogoType = 7378,
		InvalidKingdomTableNo = 7379,
		AlreadyHadKingdomMark = 7380,
		NotOpenedOriginalKingdomCard = 7381,
		AlreadyHadKingdomCostume = 7382,
		InvalidKingdomCardTableNo = 7383,
		AlreadyUsedKingdomCostume = 7384,
		AlreayGainedAllRewards = 7385,
		AlreadyGainedDailyReward = 7386,
		NotSatisfyKingdomBattleCount = 7387,
		KingdomScheduleTypeRequired = 7388,
		InvalidKingdomScheduleType = 7389,
		NotFoundPrevRankingSchedule = 7390,
		AlreadyGainedPrevRankingReward = 7391,
		NotSatisfyKingdomRanking = 7392,
		DonationAlreadyExist = 7393,
		DonationQuantityRequired = 7394,
		DonationSequenceRequired = 7395,
		InvalidDonationSequence = 7396,
		UserTierRarityDonateAnymore = 7397,
		DailyLimitDonateAnymore = 7398,
		CantDonateToKingdomMemberYet = 7399,
		/// <summary>
		/// KingdomEXPRequired = 7400 and the members after it, up to 7407, still belong to the 7300
		/// block even though they pass the next hundred. A lookup by code / 100 would put them at
		/// 74, where no base member exists, so such a lookup needs a special case for 7400 to 7407.
		/// </summary>
		KingdomEXPRequired = 7400,
		DeckNameRequired = 7401,
		DeckNameHasProhibitedWord = 7402,
		DeckNameTooLong = 7403,
		SeasonNoRequired = 7404,
		DuplicateKingdomName = 7405,
		ReceiversCardExceedMaximumQuantity = 7406,
		CantDisbandKingdom = 7407,

		// Ads Contetns Error
		AdsContentsError = 7500,
		/// <summary>
		/// Ads codes run 7501 to 7504.
		/// </summary>
		ClosedAdsBoosterPackNotExist = 7501,
		StartAdsFirst = 7502,
		StartDifferentAds = 7503,
		ClosedPackSlot = 7504,

		// Event Contetns Error
		UserIsNotExist = 8001,
		/// <summary>
		/// The event block has no 8000 base member and starts at UserIsNotExist = 8001 above.
		/// Casting 8000 therefore gives an unnamed value.
		/// </summary>
		AlreadyAttendEvent = 8002,
		NoAcceptableSelfReferral = 8003,

		// Lobby server
		UnhandledRequest = 50000,
		/// <summary>
		/// From 50000 the codes jump well past the content blocks. There are 50000 and 50001 here,
		/// then 53000 to 53005, then 55000 to 55004.
		/// </summary>
		InvalidTarget = 50001,     
		
		// Control Server
		InvalidMatchingToken = 53000,
		/// <summary>
		/// Codes 53000 to 53005 form one unbroken run, even though 53004 and 53005 sit under the
		/// Network and Room Server headings below.
		/// </summary>
		BattleTicketRequired = 53001,     
		CantEnterKingdomBattleYet = 53002,
		MatchingIsInProgress = 53003,

		// Network
		BadNetwork = 53004,
		
		// Room Server
		CantFindOppenent = 53005, 

		// Login & Lobby Server
		DuplicateLogin = 55000,
		/// <summary>
		/// Codes 55000 to 55004 close the enum. 55004 is the largest value and fits easily in the
		/// default int type.
		/// </summary>
		RepeatChattingBan = 55001,
		ContentsEnded = 55002,
		CantReceiveRewardYet = 55003,
		NotSatisfiyCondition = 55004,
	}
}

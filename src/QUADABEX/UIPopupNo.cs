/*
 * Popup identifiers, with kNone = 0 as default and the rest grouped into numeric bands. The bands
 * are 11 to 15, 21 to 29, 31 to 42, 51 to 52, 61 to 63, 71 to 72, 81 to 83, 96, kingdom popups
 * from 100 to 201, ranking from 251 to 257, then 311 to 323, 401 to 402 and single values up to
 * 1000.
 */
namespace QUADABEX
{
	public enum UIPopupNo
	{
		kNone = 0,

		kMatchingPopup = 11,
		kLobbyNoticePopup = 12,
		kProfilePopup = 13,
		kWithdrawRefundPopup = 14,
		kEmoticonSelectPopup = 15,

		kUserCardInfoPopup = 21,
		kUserCardInfoPopupWithoutButton = 22,
		kUserCardSpecialInfoPopup = 23,
		kCardLevelUpPopup = 29,
		
		kShopBuyCardPopup = 31,
		kShopBuyBoosterPackPopup = 32,
		kShopBuyPackagePopup = 33,
		kShopGetSpecialPopup = 41,
		kShopGetEmoticonPopup = 42,

		kDonationPopup = 51,
		kDonatedCardPopup = 52,

		kLocationSelectPopup = 61,
		kLanguageSelectPopup = 62,
		kSoundSelectPopup = 63,

		kSocialPopup = 71,
		kFriendBattleFormPopup = 72,

		kGameSettingOptionPopup = 81,
		kGameAccountOptionPopup = 82,
		kDeleteAccountPoup = 83,

		kBuyPopup = 96,

		kKingdomMarkSettingPopup = 100,
		kKingdomNonUnitUpgradePopup = 101,
		kCreateKingdomPopup = 102,
		kKingdomCardInfoPopup = 121,
		kKingdomCardInfoPopupWithoutButton = 122,
		kKingdomCardSpecialInfoPopup = 123,
		kApproveKingdomPopup = 130,
		kKingdomBattleDailyRewardPopup = 180,
		kKingdomBattleKingdomRewardPopup = 181,
		kKingdomBuyPopup = 196,
		kKingdomItemBuyPopup = 197,
		kKingdomSpecialBuyPopup = 198,
		kKingdomMessagePopup = 199,
		/// <summary>
		/// The value 201 here matches UIInGameViewNo.kReplayMenu. These are separate enum types, so
		/// the equal numbers only collide if both are stored as plain ints in the same place.
		/// </summary>
		kKingdomReplayInfoPopup = 201,

		kNormalBattleRanking = 251,
		kWinGameBattleRanking = 252,
		kLeagueRankingInfoListPopup = 253,

		kKingdomRankingInfoListPopup = 254,
		kKingdomHallOfFamePopup = 256,
		kKingdomHallOfFameDetailPopup = 257,

		kBoosterPackOpenPopup = 311,
		kBoosterPackInfoPopup = 312,

		kUserLevelUpPopup = 322,
		kWorldOpenPopup = 323,

		kHelpPopup = 401,
		kHelpDetailPopup = 402,

		kMapInfomation = 502,

		kChangeNamePopup = 600,

		kEventQuestPopup = 700,

		kAgeSelectPopup = 800,

		kSynopsisPlayPopup = 1000,
	}
}

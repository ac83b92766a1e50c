/*
 * View identifiers with kNone = 0. Kingdom views fill 10 to 42, and 250 and 251 are numbers that
 * UIPopupNo also uses.
 */
namespace QUADABEX
{
	public enum UIViewNo
	{
		kNone = 0,

		kDeckView = 1,
		kKingdomView = 10,
		kKingdomMainView = 11,
		kKingdomCreateView = 12,
		kKingdomSearchView = 13,
		kKingdomBattleInfoView = 14,
		kKingdomDeckSettingView = 15,
		kKingdomCardListView = 16,
		kKingdomCardDetailView = 17,
		kKingdomInfoView = 20,
		kKingdomDetailInfoView = 21,
		kKingdomSettingView = 22,
		kKingdomBattleRewardInfoView = 30,
		kKingdomBattlePersonalRewardView = 41,
		kKingdomBattleKingdomRewardView = 42,
		kShopView = 51,

		kAchievementsView = 77,
		kRecordRoomView = 81,

		kContentsMainView = 99,
		kBmoGameView = 101,
		kRankingHub = 250,
		kHallOfFame = 251,
	}
}

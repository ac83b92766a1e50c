/*
 * In-game view numbers come in bands: 1 to 3, 11 to 12, 101 and 201.
 */
namespace QUADABEX
{
	public enum UIInGameViewNo
	{
		kNone = 0,

		kScoreTile = 1,

		kBattleTimer = 2,

		kUserHands = 3,

		kBattleStart = 11,

		kBattleResult = 12,

		kPlunderSelect = 101,

		kReplayMenu = 201,
	}
}

namespace QUADABEX
{
	/// <summary>
	/// Zero is unused. The value is what must happen for a tutorial to play.
	/// </summary>
	public enum TutorialPlayConditionType
	{
		// 사용 안함
		NONE = 0,

		// 배틀 승리
		BattleWin = 1,
		
		// 레벨 달성
		LvAttainment = 2,
	}
}

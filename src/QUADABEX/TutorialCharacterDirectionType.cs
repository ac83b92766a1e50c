namespace QUADABEX
{
	/// <summary>
	/// Zero keeps the character's original facing, so only reversal has to be set.
	/// </summary>
	public enum TutorialCharacterDirectionType
	{
		NONE	= 0,	//원래의 방향
		Reversal= 1,	//방향을 반전
	}
}

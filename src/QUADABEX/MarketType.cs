namespace QUADABEX 
{
	/// <summary>
	/// Zero is the unset value. The others name the store used for a purchase.
	/// </summary>
	public enum MarketType
	{
		// 사용 안함.
		NONE = 0,
		
		// 구글 마켓
		PlayStore = 1,

		// 애플 마켓
		Apple = 2,

		// 원 스토어
		OneStore = 3,
	}
}

namespace QUADABEX 
{
	/// <summary>
	/// Zero is the unset value. The real platforms start at 1.
	/// </summary>
	public enum OSType
	{
		// 사용 안함.
		NONE = 0,
		
		// 안드로이드
		Android = 1,

		// IOS
		IOS = 2,
		
		// PC
		PC = 3,

	}
}

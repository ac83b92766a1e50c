/*
 * Two team colors, Blue = 1 and Red = 2, plus NONE = 0.
 */
namespace QUADABEX 
{
	public enum TeamColor
	{
		NONE = 0,
		Blue = 1,
		Red = 2,
	}
}

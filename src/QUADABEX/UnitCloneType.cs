/*
 * Two values: NONE = 0 as default and Clone = 1.
 */
namespace QUADABEX
{
	public enum UnitCloneType
	{
		NONE = 0,
		Clone = 1,
	}
}

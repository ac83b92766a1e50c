/*
 * The values are implicit: NONE 0, Melee 1, Range 2, Count 3.
 */
namespace QUADABEX
{
	public enum UnitAttackType
	{
		NONE,
		Melee,
		Range,

		Count,
	}
}

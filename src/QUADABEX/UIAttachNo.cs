/*
 * Values start at 1, so the default 0 has no member name.
 */
namespace QUADABEX
{
	public enum UIAttachNo
	{
		HeroInventory = 1,
		HeroDeck = 2,
	}
}

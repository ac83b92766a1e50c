/*
 * Image = 1 and Lock = 2; the default 0 has no member name.
 */
namespace QUADABEX
{
	public enum UIButtonImageAndLockNo
	{
		Image = 1,
		Lock = 2,
	}
}

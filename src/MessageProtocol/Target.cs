#pragma warning disable 1591, 0612, 3021
namespace MessageProtocol
{
	/// <summary>
	/// Chat channel kind; callers loop from SYSTEM while the value is below 6.
	/// </summary>
	public enum Target
	{
		NONE_TG = 0,
		SYSTEM = 1,
		USER = 2,
		FRIENDS = 3,
		KINGDOM = 4,
		CHANNEL = 5,
	}
}
#pragma warning restore 1591, 0612, 3021

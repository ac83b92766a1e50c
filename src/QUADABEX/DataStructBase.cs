namespace QUADABEX
{
    /// <summary>
    /// Base of the data a list entry (SimpleInfoBase) shows.
    /// </summary>
    public class DataStructBase
    {
    }
}

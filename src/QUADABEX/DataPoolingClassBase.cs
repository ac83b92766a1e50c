namespace QUADABEX
{
    /// <summary>
    /// Base of the data kept in a DataPoolingDictionary.
    /// </summary>
    public class DataPoolingClassBase
    {
    }
}

/// <summary>
/// Lazy per-type table instance; its clear action is registered on each creation, so clearing lets
/// the next access rebuild it.
/// </summary>
public class TableSingleton<T> where T : class, new()
{
    private static T _instance;
    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
                TableSingletonManager.AddTableSingletonClearActionList(ClearTableSingleton);
            }

            return _instance;
        }
    }

    private static void ClearTableSingleton()
    {
        _instance = null;
    }
}

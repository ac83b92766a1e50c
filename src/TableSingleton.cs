/// <summary>
/// Lazily builds one shared T per type argument on first access. T is constructed under the
/// invariant culture, and the caller's culture is restored even if the constructor throws. Each
/// creation registers ClearTableSingleton with TableSingletonManager. ClearAllTableSingleton then
/// nulls the instance, and the next access builds and registers a fresh one.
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
                // The tables are text with a decimal point; they are read the same whatever the
                // device's culture.
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                try
                {
                    _instance = new T();
                }
                finally
                {
                    System.Globalization.CultureInfo.CurrentCulture = culture;
                }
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

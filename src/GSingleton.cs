/// <summary>
/// Plain lazy per-type instance for the game's storages and managers.
/// </summary>
public class GSingleton<T> where T : class, new()
{
    private static T _instance;

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }

            return _instance;
        }
    }
}

/*
 * A plain C# singleton. Instance creates the one T on first use. Initialize also runs
 * OnInitialize, once; Uninitialize runs OnUninitialize and drops the instance.
 */
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T instance;
    private bool initialized;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }

    public static void Initialize()
    {
        T self = Instance;
        if (!self.initialized)
        {
            self.initialized = true;
            self.OnInitialize();
        }
    }

    public static void Uninitialize()
    {
        if (instance != null)
        {
            instance.OnUninitialize();
            instance = null;
        }
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual void OnUninitialize()
    {
    }
}

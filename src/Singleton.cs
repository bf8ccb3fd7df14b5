/// <summary>
/// Plain singleton: the instance is made on first use, which then calls Init().
/// </summary>
public abstract class Singleton<T> where T : Singleton<T>, new()
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                instance.Init();
            }
            return instance;
        }
    }

    protected abstract void Init();

    protected abstract void UnInit();
}

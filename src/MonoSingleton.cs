using UnityEngine;

/// <summary>
/// Component singleton: the instance set in Awake; else one found in the scene, inactive ones too;
/// else a new GameObject with T.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>(true);
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        instance = (T)this;
        Init();
    }

    protected virtual void OnDestroy()
    {
        UnInit();
        if (instance == this)
        {
            instance = null;
        }
    }

    protected abstract void Init();

    protected abstract void UnInit();
}

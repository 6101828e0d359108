using UnityEngine;

/// <summary>
/// MonoBehaviour singleton. Instance returns the live one, or else adds a new GameObject with T to
/// the scene. Awake sets the instance before Init runs, so Init may already reach Instance.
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
                new GameObject(typeof(T).Name).AddComponent<T>();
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
    }

    protected abstract void Init();

    protected abstract void UnInit();
}

using UnityEngine;

/// <summary>
/// Singleton&lt;T&gt; on the pausable base: the one live instance of T, with PausableUpdate and pausable
/// coroutines. A later copy is removed in Awake and the first keeps the slot.
/// </summary>
public class PausableSingleton<T> : PausableBehaviour
    where T : class
{
    private static PausableSingleton<T> instance;

    public static T Instance
    {
        get
        {
            if (!HasInstance())
            {
                instance = FindObjectOfType(typeof (T)) as PausableSingleton<T>;
            }
            return instance as T;
        }
    }

    public static bool HasInstance()
    {
        return instance != null;
    }

    public override void Awake()
    {
        base.Awake();
        if (!HasInstance() || instance == this)
        {
            instance = this;
            Initialize();
            return;
        }
        Log.Error("Core", ErrorCode.SingletonInstanceDuplicate, "A singleton (" + this + ") was created that already exists", Instance as Component);
        Destroy(this);
    }

    protected virtual void Initialize()
    {
    }
}

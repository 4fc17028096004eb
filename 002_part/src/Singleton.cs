using UnityEngine;

/// <summary>
/// A singleton is a MonoBehaviour that is guaranteed to only exist ONCE.
/// Mutliple Awake calls will delete extra instances, gracefully switching the static instance
/// to the first available. Singletons have a public flag to respect scene loads. This is, singletons
/// are not persistent by default.
/// </summary>
public class Singleton<T> : BehaviourExt
where T : class
    // Unitys' we must be a mono behaviour
{

    /// <summary>
    /// Flag indicating that this singleton will not be destroyed between level loads.
    /// </summary>
    public bool DontDestroy;


    /// <summary>
    /// The global instance, accessible from everywhere.
    /// This contains the actual reference.
    /// </summary>
    private static Singleton<T> instance;


    /// <summary>
    /// Internal access to the instance without generic casting.
    /// </summary>
    public static T Instance
    {
        get
        {
            // First time return we must find it in a scene.
            if (!HasInstance())
            {
                // Lazy lookup for the case where Instance is read before this component's Awake
                // has run; it returns null if no object of type T is active.
                instance = FindObjectOfType(typeof (T)) as Singleton<T>;
            }

            return instance as T;
        }
    }


    /// <summary>
    /// Checks for the singletons existence.
    /// </summary>
    /// <returns>If or not there was already a singleton in the scene.</returns>
    public static bool HasInstance()
    {
        return instance != null;
    }
    
    /// <summary>
    /// A Newborn streched it's wobbeley legs and awoke for the first time.
    /// </summary>
   public override void Awake()
    {
        // Must run first so the base class's start coroutines are set up even on a copy that is
        // about to be destroyed.
        base.Awake(); // required to run start coroutines

        // A copy arriving after the first live instance is removed, and Initialize never runs on
        // it.
        if (HasInstance() && instance != this)
        {
            // Destroy us. There can be only one!!!
            Log.Error("Core", ErrorCode.SingletonInstanceDuplicate, "A singleton (" + this + ") was created that already exists", Instance as Component);
            // Destroys only this component, not its GameObject, so other components on the object
            // survive.
            Destroy(this);
        }
        else
        {
            // Ok we are the one and only. Store pointer to us.
            instance = this;

            // Should we be a persistent (Between scene loads) object?
            // https://developer.android.com/training/basics/activity-lifecycle/starting.html
            if (DontDestroy)
                DontDestroyOnLoad(this);

            // Runs once per instance that takes the slot, after instance is set, so overrides can
            // already read Instance.
            Initialize();
        }
    }


    /// <summary>
    /// Member version of Awake that gets called
    /// once this instance has been cloned to the global.
    /// </summary>
    protected virtual void Initialize()
    { }

    /// <summary>
    /// The counter part of initialize. It rarely happens, but scripts can be deleted.
    /// </summary>
    protected virtual void Shutdown()
    { }

   protected virtual void OnDestroy()
   {
      // Only the owning instance clears the slot, so destroying a removed copy cannot unset the
      // live one.
      if (instance == this)
      {
         instance = null;
         Shutdown();
      }

   }

   /// <summary>
   /// Clears the slot at quit too, so Shutdown runs before teardown order makes objects
   /// unreachable.
   /// </summary>
   protected virtual void OnApplicationQuit()
   {
      if (instance == this)
      {
         instance = null;
         Shutdown();
      }
   }
}

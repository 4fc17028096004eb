using UnityEngine;

/// <summary>
/// Marks a pooled effect's root as live in the stage registry while enabled, and hands the root
/// back to the pool once its particle system has finished.
/// </summary>
public class AutoPoolParticleSystem : BehaviourExt
{
    [SerializeField]
    private GameObject root;

    [SerializeField]
    private ParticleSystem system;

    /// <summary>
    /// Unity calls Reset in the editor when the component is added, so both references start filled
    /// in.
    /// </summary>
    public void Reset()
    {
        system = GetComponentInChildren<ParticleSystem>();
        root = transform.root.gameObject;
    }
    
    public override void Awake()
    {
        base.Awake();

        // Falls back to the hierarchy root when nothing was serialized, so registry and pool calls
        // always get an object.
        if (root == null)
        {
            root = transform.root.gameObject;
        }
    }

    public void OnEnable()
    {
        // The stage may not exist yet, or may be torn down before this runs, so the registry is
        // touched only when both exist.
        if (Stage.HasInstance() && Stage.Instance.Registry != null)
        {
            Stage.Instance.Registry.AddEffect(root);
        }
    }
    
    public void OnDisable()
    {
        if (Stage.HasInstance() && Stage.Instance.Registry != null)
        {
            Stage.Instance.Registry.RemoveEffect(root);
        }
    }

    public void OnStopEffect()
    {
        system.Stop(true);
    }

    public void LateUpdate()
    {
        // If the particle system has run for a bit and is no longer alive, then it is
        // assumed to be complete, and will be put back into the pool.
        if (system.time > 0 && !system.IsAlive())
        {
            PoolService.Put(Prefab, root);
        }
    }

    public GameObject Prefab { get; set; }

    public void OnDestroy()
    {
        Log.Error("Pool", ErrorCode.PoolDestroyed, "Pooled object was destroyed", "Pickable", this);
    }
}

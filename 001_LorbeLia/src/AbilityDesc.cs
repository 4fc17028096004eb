/*
 * Serialized descriptor data for an ability: targeting, timing, costs, sounds and visuals. Each
 * concrete subclass overrides the abstract Logic property to name the runtime class that carries
 * the ability out. Computed properties derive the finish time, the visual tag and affordability
 * from the stored fields and from the Stage and GameProgress singletons. The file also defines the
 * AbilityTarget and DamageDirection bit values these descriptors use.
 */
using System;
using UnityEngine;

/// <summary>
/// Values are single bits, so Both is Ally | Enemy, which is 0x06, and Self stays apart from it.
/// </summary>
public enum AbilityTarget
{
    Self = 0x01,
    Enemy = 0x02,
    Ally = 0x04,
    Both = Ally | Enemy,
}

/// <summary>
/// Flag values: hits carry one direction, and a unit's or item's CounterDirection ORs the ones it
/// counters.
/// </summary>
[Flags]
public enum DamageDirection
{
    Horizontal = 0x01,
    Vertical = 0x02,
    Column = 0x04,
    Tile = 0x08
}

[Serializable]
public abstract class AbilityDesc : Desc
{
    [SerializeField]
    private string visualTag;

    public string Tag;
    public AbilityTarget Target = AbilityTarget.Enemy;
    public UnitDesc[] IgnoredUnits;
    public AbilityPriority Priority;
    public AbilityDirection Direction;
    public TargetSide TargetSide;
    public Death Death;
    [FlagMask]
    public Vertical Vertical;
    [FlagMask]
    public UnitClass UnitClass;
    public bool Continuous;
    public bool CooldownOnCast;
    public float InitCooldown;
    public float ChargeUp;
    public float Duration;
    public float Cooldown;
    public float CooldownRandomness;

    [SerializeField]
    private float finishTime;

    /// <summary>
    /// For continuous abilities the serialized finishTime is returned as is. Otherwise it is
    /// whatever is left of CastTime after the charge-up and the duration.
    /// </summary>
    public float FinishTime
    {
        get
        {
            if (Continuous)
            {
                return finishTime;
            }
            else
            {
                // Example: CastTime 2, ChargeUp 0.5 and Duration 1 give 0.5. A CastTime shorter
                // than the other two gives a negative result.
                return CastTime - (ChargeUp + Duration);
            }
        }
    }

    public float CastTime;
    public int PvpResourceCost;
    public bool IgnoreHiddenUnits;
    public bool CameraShake;
    public bool Vibration;
    public bool Suspendable;
    [FlagMask]
    public TargetingFlag Targeting;
    public GameObject VisualPrefab;
    public GameObject PreviewPrefab;
    public int GoldCost;
    [SerializeField, Audio]
    private string actionSound;
    [SerializeField, Audio]
    private string castSound;

    /// <summary>
    /// Concrete descriptors return the Type of the class that runs this ability.
    /// </summary>
    public abstract Type Logic
    {
        get;
    }

    public bool CanFireOnSelf;
    public DamageDirection DamageDirection = DamageDirection.Horizontal;

    public float MeleeBackRange = -1;
    public float MeleeFrontRange = -1;

    public string VisualTag
    {
        get
        {
            // Falls back to Tag when the serialized visualTag is null or empty.
            return !string.IsNullOrEmpty(visualTag) ? visualTag : Tag;
        }
    }

    public int MultiAction = 1;

    public bool CanAfford
    {
        get
        {
            // A multiplayer stage spends the PvP resource. In any other case, including when no
            // Stage exists, the gold balance in GameProgress is checked. A cost equal to the
            // balance counts as affordable.
            if (PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.IsMultiplayer)
            {
                return PvpResourceCost <= PausableSingleton<Stage>.Instance.PvpResource;
            }
            return GoldCost <= Singleton<GameProgress>.Instance.Gold.Value;
        }
    }

    public string CastSound
    {
        get
        {
            return castSound;
        }
    }

    public string ActionSound
    {
        get
        {
            return actionSound;
        }
    }

    /// <summary>
    /// Compares the unit's Desc by reference against each entry and stops at the first match.
    /// IgnoredUnits must not be null.
    /// </summary>
    public bool IsUnitIgnored(Unit unit)
    {
        for (int i = 0; i < IgnoredUnits.Length; ++i)
        {
            UnitDesc desc = IgnoredUnits[i];
            if (desc == unit.Desc)
            {
                return true;
            }
        }
        return false;
    }
}

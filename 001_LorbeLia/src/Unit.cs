/*
 * Implements the shared combat behaviour of a unit: hit points with a floor, an optional held item
 * that can absorb hits, damage reduced by armor and material, and timed status effects. Incoming
 * hits enter through Hit, which either kills outright or routes through DoHit to the unit body or
 * its item, then checks for death and for crossing a damage threshold that drops a part. Status
 * effects are created per type on first use and advanced every Update, and their Activated,
 * Deactivated and Ticked events call back into this class to pause scripts, change speed or attack
 * factors and spawn visuals. Start must run with a Desc to set up hit points, armor and the item
 * and to register the unit. Kill broadcasts OnDie, whose handler deactivates all effects and
 * returns the object to the pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Unit : Entity {
    /// <summary>
    /// Health fractions of MaxHitPoints: Hit drops DamagedDrop when health falls below 0.66 and
    /// HeavyDamagedDrop when it falls below 0.33, and Update uses the same bands to pick the face
    /// texture.
    /// </summary>
    private const float DamagedHealth = 0.66f;
    private const float HeavyDamagedHealth = 0.33f;

    /// <summary>
    /// Sent by SendMessage to the unit when its body is hit and to the item when the item absorbs a
    /// hit.
    /// </summary>
    private const string OnHitMessage = "OnHit";

    [Audio]
    public string SpawnAudioItem;
    
    public Transform ItemBone;
    public Effect StunEffect;
    public Effect RageEffect;
    public Effect PoisonEffect;
    /// <summary>
    /// Head texture offsets for the three health bands, applied each frame by Update while
    /// AutomaticDamageFace is true.
    /// </summary>
    public Vector2 NormalTextureOffset = new Vector2(0, 0);
    public Vector2 DamagedTextureOffset = new Vector2(0, 0);
    public Vector2 HeavyDamagedTextureOffset = new Vector2(0.5f, 0);
    public bool AutomaticDamageFace = true;
    /// <summary>
    /// Parts dropped by Hit; each field is set to null after use, so each part drops at most once.
    /// </summary>
    public GameObject DamagedDrop;
    public GameObject HeavyDamagedDrop;
    public GameObject Item;
    public Transform ProjectilePoint;
    public Renderer Head;
    public Material HeadMaterial;
    public Renderer Head2;
    public Material Head2Material;
    public float SpawnTime;
    public bool IsPreSpawned;
    public bool KnockedBack;

    /// <summary>
    /// Визуальный тип смерти
    /// </summary>
    public Death Death;
    
    bool multiplayer;

    /// <summary>
    /// Renderers that Hide disabled, kept so that Show re-enables exactly those.
    /// </summary>
    readonly List<Renderer> renders = new List<Renderer>();
    /// <summary>
    /// Holds at most one StatusEffect per exact type value; entries are created on demand by
    /// GetStatusEffect and are not removed here.
    /// </summary>
    readonly List<StatusEffect> statusEffects = new List<StatusEffect>();

    AI ai;
    public ItemDesc ItemDesc;
    public int Armor;
    /// <summary>
    /// Nesting counter for Lock and UnLock; the unit counts as Locked while it is above zero.
    /// </summary>
    int lockCount;
    /// <summary>
    /// When this unit is the attacker, DoHit multiplies the victim's incoming damage by this
    /// factor; the Debuff effect lowers it and restores it on cancel.
    /// </summary>
    private float attackFactor = 1F;
    private float speedFactor = 1F;
    public Vertical Vertical;
    public float LastHitTime;
    public float LastCastTime;
    public float LastCoverTime;
    /// <summary>
    /// Floor enforced by the HitPoints setter; Start copies it from Desc before setting hit points.
    /// </summary>
    [NonSerialized] private int minimumHitPoints;
    /// <summary>
    /// Fraction of MaxHitPoints that Start gives the unit, rounded to the nearest integer.
    /// </summary>
    public float StartingHealthPercent = 1F;
    /// <summary>
    /// The item takes hits instead of the unit only while this is above zero and the hit's
    /// direction matches the item's counter direction.
    /// </summary>
    public int ItemHitPoints;
    private bool dead;
    private GameObject item;
    /// <summary>
    /// Item kept aside by DetachItem; OnDie unparents it and sends it OnDropItem.
    /// </summary>
    private GameObject detachedItem;
    private float coverPeriod;
    private GameObject iceBlock;
    private GameObject zappedSelection;
    private PausableAnimation animation;
    /// <summary>
    /// Stage time at Start, used with Desc.LifeTime to expire the unit.
    /// </summary>
    private float createTime;

    protected Unit() {}

    /// <summary>
    /// Written only through the HitPoints setter, so every assignment respects MinimumHitPoints.
    /// </summary>
    [NonSerialized] private int hitPoints;

    /// <summary>
    /// Stays -1 until the first frame in which the unit's bounds lie fully inside the stage field.
    /// </summary>
    public float EnterFieldTime { get; private set; }
    public bool Protected { get; set; }

    /// <summary>
    /// Acts only on a real change: turning it on takes an aura from the pool, parents it to the
    /// unit and places it at the shadow position; turning it off returns that aura to the pool.
    /// </summary>
    public bool Multiplayer {
        get { return multiplayer; }
        set {
            if (value != multiplayer) {
                multiplayer = value;
                if (multiplayer) {
                    AuraMultiplayer = ((GameObject)PoolService.Instantiate(Constants.Instance.AuraMultiplayer)).transform;
                    AuraMultiplayer.parent = Transform;
                    AuraMultiplayer.position = shadowPosition;
                }
                else {
                    PoolService.Destroy(AuraMultiplayer);
                }
            }
        }
    }

    public AI AI { get { return ai; } }
    public UnitDesc Desc { get { return base.Desc as UnitDesc; } }

    public DamageDirection CounterDirection {
        // While the item still has hit points, the item's and the unit's counter directions are
        // combined as flags.
        get { return (ItemHitPoints > 0) ? ItemDesc.CounterDirection | Desc.CounterDirection : Desc.CounterDirection; }
    }

    public float AttackFactor {
        get { return attackFactor; }
        set { attackFactor = value; }
    }

    public float SpeedFactor {
        get { return speedFactor; }
        set {
            speedFactor = value;
            // The time scale is clamped at 0, so stacked slow-downs that push the factor below
            // zero halt animation instead of reversing it, while the stored factor itself may go
            // negative.
            SetTimeScale(Mathf.Max(0, speedFactor));
        }
    }

    public virtual float Speed {
        get { return Desc.Speed; }
    }

    public abstract UnitSide Side { get; }

    public bool Covered { get; private set; }

    public bool Dead { get { return dead; } }

    public bool Stunned { get { return IsStatusEffectActive(StatusEffectMask.Stun); } }
    public bool Iced { get { return IsStatusEffectActive(StatusEffectMask.Icing); } }
    public bool SlowedDown { get { return IsStatusEffectActive(StatusEffectMask.SlowDown); } }
    public bool SpeededUp { get { return IsStatusEffectActive(StatusEffectMask.SpeedUp); } }
    public bool LightningStroke { get { return IsStatusEffectActive(StatusEffectMask.LightningStroke); } }
    public bool Hidden { get; set; }

    public bool Locked { get { return lockCount > 0; } }

    public event Action<Unit> Died;

    /// <summary>
    /// Any side other than the two fighting sides has no enemy side.
    /// </summary>
    public UnitSide EnemySide {
        get {
            switch (Side) {
                case UnitSide.Trolls:
                    return UnitSide.Vikings;
                case UnitSide.Vikings:
                    return UnitSide.Trolls;
            }
            return UnitSide.None;
        }
    }

    public float HealthPercent {
        // Integer hit points divided as float, for example 40 of 120 gives about 0.333.
        get { return HitPoints/(float) MaxHitPoints; }
        // Clamped to 0..1 and truncated, for example 0.5 of 125 gives 62, which the HitPoints
        // setter may still raise to the floor.
        set { HitPoints = (int) (Mathf.Clamp01(value)*MaxHitPoints); }
    }

    public int MaxHitPoints { get { return Desc != null ? Desc.HitPoints : 0; } }

    public bool Damaged { get { return HitPoints < MaxHitPoints; } }

    public int HitPoints {
        get { return hitPoints; }
        // With a positive floor, damage never brings hit points to zero, so Hit's death check
        // never passes through damage alone.
        set { hitPoints = Mathf.Max(value, MinimumHitPoints); }
    }

    public int MinimumHitPoints {
        get { return minimumHitPoints; }
        set { minimumHitPoints = value; }
    }

    public override void Awake() {
        base.Awake();
        ai = GetComponent<AI>();
        animation = GetComponentInChildren<PausableAnimation>();
    }

    protected override void Start() {
        base.Start();
        EnterFieldTime = -1;
        // A unit without a Desc is neither initialized nor registered, and its hit points stay 0.
        if (Desc) {
            createTime = Stage.Instance.Time;
            // The floor is set first so that the following HitPoints assignment already respects
            // it; for example, 200 max hit points at 0.5 start at 100.
            MinimumHitPoints = Desc.MinimumHitPoints;
            HitPoints = Mathf.RoundToInt(MaxHitPoints * StartingHealthPercent);
            Armor = Desc.Armor;
            InitItem(Desc.Item);
            Stage.Instance.Registry.Add(this);
        }
    }

    /// <summary>
    /// Converts a side-relative direction to screen facing: forward is right for Trolls and left
    /// for Vikings, and any other side or direction falls back to right.
    /// </summary>
    public Facing GetAbilityFacing(AbilityDirection abilityDirection) {
        switch (Side) {
            case UnitSide.Trolls:
                switch (abilityDirection) {
                    case AbilityDirection.Forward:
                        return Facing.Right;
                    case AbilityDirection.Backward:
                        return Facing.Left;
                }
                break;
            case UnitSide.Vikings:
                switch (abilityDirection) {
                    case AbilityDirection.Forward:
                        return Facing.Left;
                    case AbilityDirection.Backward:
                        return Facing.Right;
                }
                break;
        }
        return Facing.Right;
    }

    /// <summary>
    /// Returns the entry with exactly this type, or creates one, subscribes the three handlers and
    /// stores it, so each handler is subscribed once per type.
    /// </summary>
    StatusEffect GetStatusEffect(StatusEffectMask type) {
        StatusEffect statusEffect = statusEffects.FindFirstOrDefault(effect => effect.Type == type);
        if (statusEffect == null) {
            statusEffect = new StatusEffect(type);
            statusEffect.Activated += OnStatusEffectApplied;
            statusEffect.Deactivated += OnStatusEffectCanceled;
            statusEffect.Ticked += OnStatusEffectTicked;
            statusEffects.Add(statusEffect);
        }
        return statusEffect;
    }
    
    /// <summary>
    /// Only existing entries that are active count; unlike GetStatusEffect, this never creates one.
    /// </summary>
    bool IsStatusEffectActive(StatusEffectMask type) {
        for (int i = 0; i < statusEffects.Count; i++) {
            var statusEffect = statusEffects[i];
            if (statusEffect != null && statusEffect.Type == type && statusEffect.Active) {
                return true;
            }
        }
        return false;
    }

    bool HasImmunity(StatusEffectMask type) {
        // Any bit shared with the unit's immunity mask counts as immunity.
        return (Desc.StatusEffectImmunity & type) > 0;
    }

    public GameObject GetItem() {
        return item;
    }

    /// <summary>
    /// A null desc leaves the current item untouched; a desc with a prefab gets a pooled instance
    /// attached to ItemBone with a reset local transform, otherwise the Item field already on the
    /// unit is used.
    /// </summary>
    public void InitItem(ItemDesc itemDesc) {
        if (itemDesc) {
            ItemDesc = itemDesc;
            if (itemDesc.Prefab) {
                item = AssetHelper.GetFromPool(itemDesc);
                item.transform.parent = ItemBone;
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localScale = Vector3.one;
            }
            else {
                item = Item;
            }
            ItemHitPoints = itemDesc.HitPoints;
        }
    }

    protected virtual void DoHit(HitArgs hitArgs) {
        // The attacker's damage multiplier, or 1 when the hit has no attacker.
        float attackFactor = (hitArgs.Attacker == null) ? 1 : hitArgs.Attacker.AttackFactor;

        // An item that still has hit points and counters the hit's direction takes the hit
        // instead of the unit.
        if (hitArgs.IgnoreItem || (ItemDesc == null) || (ItemHitPoints <= 0) || ((hitArgs.Direction & ItemDesc.CounterDirection) == 0)) {
            DoHitUnit(hitArgs, attackFactor);
        }
        else {
            DoHitItem(hitArgs, attackFactor);
        }
        // { Unit immunity
        if ((hitArgs.StatusEffect & Desc.StatusEffectImmunity) == 0) {
            switch (hitArgs.StatusEffect) {
                case StatusEffectMask.Stun:
                    OnStun(hitArgs.StatusEffectTickCount);
                    break;
            }
        }
        // }
        // { Fire dispels freeze/ice status effects
        if (hitArgs.DamageType == DamageMask.Fire) {
            StatusEffect iceEffect = statusEffects.FindFirstOrDefault(effect => effect.Type == StatusEffectMask.Icing);
            if (iceEffect != null) {
                iceEffect.Deactivate();
            }
            else {
                StatusEffect freezeEffect = statusEffects.FindFirstOrDefault(effect => effect.Type == StatusEffectMask.SlowDown);
                if (freezeEffect != null) {
                    freezeEffect.Deactivate();
                }
            }
        }
        // }
    }

    int DoHitUnit(HitArgs hitArgs, float attackFactor) {
        // The hit time is recorded and components receive OnHit before any damage is subtracted.
        LastHitTime = Stage.Instance.Time;
        SendMessage(OnHitMessage, hitArgs);
        int damageInflicted = CalcDamage(Armor, Desc.Material, hitArgs.Damage, hitArgs.DamageType, attackFactor);
        HitPoints -= damageInflicted;
        // { Unit immunity
        if ((hitArgs.StatusEffect & Desc.StatusEffectImmunity) == 0) {
            switch (hitArgs.StatusEffect) {
                case StatusEffectMask.Poison:
                    OnPoison(hitArgs.StatusEffectTickCount);
                    break;
            }
        }
        // }
        return damageInflicted;
    }

    int DoHitItem(HitArgs hitArgs, float attackFactor) {
        // Only the item receives OnHit; the unit's own components are not notified of an item hit.
        item.SendMessage(OnHitMessage, hitArgs);
        int damageInflicted = CalcDamage(ItemDesc.Armor, ItemDesc.Material, hitArgs.Damage, hitArgs.DamageType, attackFactor);
        ItemHitPoints -= damageInflicted;
        // Only regular attacks trigger reflected damage, and the reflected hit is Reactive, so two
        // units with reflecting items do not bounce hits back and forth without end.
        if (hitArgs.Attacker != null && ItemDesc.ReactiveDamage > 0 && hitArgs.AttackType == AttackType.Regular) {
            var reactiveHitArgs = new HitArgs(AttackType.Reactive, false, ItemDesc.ReactiveDamage, DamageMask.Physical, DamageDirection.Horizontal, Death.Regular, null, null);
            hitArgs.Attacker.Hit(reactiveHitArgs);
        }
        // When the item breaks, the unit casts its item-lost ability if it has one; a wooden item
        // hit by fire burns out, and any other item is dropped only if AutoDrop is set.
        if (ItemHitPoints <= 0) {
            if (Desc.ItemLostAbility) {
                ai.GetAbility(Desc.ItemLostAbility.Tag).Cast();
            }
            if (ItemDesc) {
                if ((hitArgs.DamageType == DamageMask.Fire) && (ItemDesc.Material == ItemMaterial.Wood)) {
                    StartPausableCoroutine(BurnOutItem());
                }
                else {
                    if (ItemDesc.AutoDrop) {
                        DropItem();
                    }
                }
            }
        }
        return damageInflicted;
    }

    /// <summary>
    /// The damage is first scaled by the attacker factor and truncated, then reduced by
    /// armor/(armor+333.33) except for poison and electricity, then scaled by the material modifier
    /// and rounded. For example, 100 damage against armor 100 gives 100/433.33 ≈ 0.231 reduction,
    /// so 76.9 becomes 77; armor near 333 halves damage.
    /// </summary>
    int CalcDamage(int armor, ItemMaterial material, int incomingDamage, DamageMask damageType, float attackFactor) {
        incomingDamage = (int) (incomingDamage * attackFactor);
        float bonusArmor = 0;
        if ((damageType != DamageMask.Poison) && (damageType != DamageMask.Electricity)) {
            bonusArmor = (float) armor/(armor + 333.33334f);
        }
        float armoredDamage = (1 - bonusArmor)*incomingDamage;
        float materialModifier = 1;
        switch (material) {
            case ItemMaterial.Rock:
                switch (damageType) {
                    case DamageMask.Fire:
                    case DamageMask.Electricity:
                        materialModifier = Constants.Instance.MaterialPenalty;
                        break;
                }
                break;
            case ItemMaterial.Wood:
                switch (damageType) {
                    case DamageMask.Fire:
                        materialModifier = Constants.Instance.MaterialBonus;
                        break;
                }
                break;
            case ItemMaterial.Metal:
                switch (damageType) {
                    case DamageMask.Fire:
                        materialModifier = Constants.Instance.MaterialPenalty;
                        break;
                }
                break;
        }
        // At least 1 damage always results, even for zero incoming damage or full reduction.
        return Math.Max(Mathf.RoundToInt(materialModifier*armoredDamage), 1);
    }

    void DropDamagedPart(GameObject part) {
        if (part) {
            part.SendMessage("OnDropPart", this);
        }
    }

    /// <summary>
    /// Coroutine that spawns a burn effect at the item's position on the front layer of the unit's
    /// row and tells the item OnBurnOut. It clears item and ItemDesc at once so later hits go to
    /// the body, and returns the old object to the pool after one second.
    /// </summary>
    IEnumerator BurnOutItem() {
        Vector3 position = item.transform.position;
        var burnPrefab = Constants.Instance.BurnOutItemEffectPrefab;
        AutoPoolParticleSystem burn = PoolService.Get<AutoPoolParticleSystem>(burnPrefab, AssetHelper.GetGroup("Items"), position, Quaternion.identity, Vector3.one);
        burn.Prefab = burnPrefab;
        TransformHelper.SetZ(burn.transform, ZSorter.GetFrontLayerZ(Grid.y));
        GameObject prevItem = item;
        prevItem.SendMessage("OnBurnOut");
        item = null;
        ItemDesc = null;
        yield return WaitForSeconds(1);
        PoolService.Destroy(prevItem);
    }

    /// <summary>
    /// The item is asked to handle its own drop with this unit as argument, and the unit's
    /// components get OnUnitDroppedItem without requiring a receiver; the references are cleared
    /// even when there is no item, while ItemHitPoints keeps its value.
    /// </summary>
    public void DropItem() {
        if (item) {
            item.SendMessage("OnDropItem", this);
            SendMessage("OnUnitDroppedItem", SendMessageOptions.DontRequireReceiver);
        }
        item = null;
        ItemDesc = null;
    }

    /// <summary>
    /// Unlike DropItem, the object stays where it is and is referenced by detachedItem until OnDie
    /// releases it; ItemHitPoints is zeroed so hits go to the unit body.
    /// </summary>
    public void DetachItem() {
        detachedItem = item;
        ItemHitPoints = 0;
        item = null;
        ItemDesc = null;
    }

    /// <summary>
    /// Marks the unit dead, zeroes hit points (still subject to the floor), drops the item and
    /// removes the unit from the stage. The requested death is stored in the Death field, but units
    /// of any class other than Normal broadcast a Regular death, and the broadcast reaches OnDie on
    /// this and child components.
    /// </summary>
    public void Kill(Death death, UnitDesc attacker = null, AbilityDesc attack = null, bool pvpKill = false, bool suicide = false) {
        dead = true;
        HitPoints = 0;
        ItemHitPoints = 0;
        DropItem();
        Death = death;
        Stage.Instance.RemoveUnit(this, pvpKill);
        if (Desc.Class != UnitClass.Normal) {
            death = Death.Regular;
        }

        BroadcastMessage("OnDie", new DeathArgs {
            Death = death,
            Grid = Grid,
            Unit = this,
            Suicide = suicide,
            KilledByUnit = attacker,
            KilledByAbility = attack
        });
    }

    public void Hit(HitArgs args) {
        // Knocked-back units ignore hits, and a damage type that overlaps the immunity mask
        // ignores the whole hit, status effects included.
        if (!KnockedBack && (Desc.DamageImmunity & args.DamageType) <= 0) {
            // Health before the hit, used to detect crossing a damage threshold.
            float healthPercent = HealthPercent;

            // One-shot hits kill only Normal-class units; other classes take the hit as ordinary
            // damage.
            if (args.OneShot && Desc.Class == UnitClass.Normal) {
                SendMessage(OnHitMessage, args);
                Kill(args.Death, args.Attacker != null ? args.Attacker.Desc : null, args.Ability != null ? args.Ability.Desc : null);
            } else {
                DoHit(args);

                // { Gibs from damaged states
                if (HitPoints <= 0) {
                    Kill(args.Death, args.Attacker != null ? args.Attacker.Desc : null, args.Ability != null ? args.Ability.Desc : null);
                } else {
                    // Because of the else-if, a single hit from 0.8 to 0.2 drops only DamagedDrop,
                    // and later hits start below 0.33, so HeavyDamagedDrop drops only if healing
                    // first lifts health back above 0.33.
                    if ((healthPercent >= DamagedHealth) && (HealthPercent < DamagedHealth)) {
                        DropDamagedPart(DamagedDrop);
                        DamagedDrop = null;
                    } else if ((healthPercent >= HeavyDamagedHealth) && (HealthPercent < HeavyDamagedHealth)) {
                        DropDamagedPart(HeavyDamagedDrop);
                        HeavyDamagedDrop = null;
                    }
                }
                // }       
            }
        }
    }

    public void HealPercent(float percent) {
        // The amount is truncated, for example 0.25 of 150 heals 37.
        Heal((int)(percent * MaxHitPoints));
    }
    
    /// <summary>
    /// A major heal always runs and always shows the major effect, even for zero or negative
    /// amounts. A minor heal runs only for positive amounts and shows its effect only if hit points
    /// rose. The result is capped at MaxHitPoints.
    /// </summary>
    public void Heal(int amount, bool major = true) {
        if (major || (amount > 0)) {
            int hitPoints = HitPoints;
            HitPoints = Math.Min(MaxHitPoints, HitPoints + amount);
            if (major || (HitPoints > hitPoints)) {
                GameObject prefab = major ? Constants.Instance.MajorHealEffectPrefab : Constants.Instance.MinorHealEffectPrefab;
                HealParticle heal = PoolService.Get<HealParticle>(prefab, Transform);
                heal.Prefab = prefab;
            }
        }
    }

    /// <summary>
    /// Renderer.material yields a per-renderer material instance, which is cached once so that
    /// later calls change the same material.
    /// </summary>
    public void SetHeadTextureOffset(Vector2 offset) {
        if (Head) {
            if (HeadMaterial == null) {
                HeadMaterial = Head.material;
            }
            HeadMaterial.mainTextureOffset = offset;
        }
        if (Head2) {
            if (Head2Material == null) {
                Head2Material = Head2.material;
            }
            Head2Material.mainTextureOffset = offset;
        }
    }

    protected override void Update() {
        base.Update();
        // Set only once, on the first frame the unit's bounds are fully inside the field.
        if (EnterFieldTime < 0 && Stage.Instance.Field.Contains(Bounds)) {
            EnterFieldTime = Stage.Instance.Time;
        }
        // The face band is picked again every frame from current health, so healing restores the
        // normal face.
        if (AutomaticDamageFace) {
            float healthPercent = HealthPercent;
            if (healthPercent < HeavyDamagedHealth) {
                SetHeadTextureOffset(HeavyDamagedTextureOffset);
            } else if (healthPercent < DamagedHealth) {
                SetHeadTextureOffset(DamagedTextureOffset);
            } else {
                SetHeadTextureOffset(NormalTextureOffset);
            }
        }
        // A LifeTime above epsilon enables expiry, after which the unit kills itself as a suicide
        // with its own Desc as the attacker.
        if ((Desc.LifeTime > float.Epsilon) && (Stage.Instance.Time > (createTime + Desc.LifeTime))) {
            Kill(Death.Regular, Desc, null, false, true);
        }
        // Cover lapses once its period has passed since the last Cover call.
        if (Stage.Instance.Time > (LastCoverTime + coverPeriod)) {
            Covered = false;
        }
        // Every stored effect, active or not, is advanced each frame.
        for (int i = 0; i < statusEffects.Count; i++) {
            var statusEffect = statusEffects[i];
            statusEffect.Advance();
        }
    }

    protected override void PausableUpdate() {
        // The AI runs only while the speed factor is positive, so a slow-down that brings it to
        // zero or below also stops AI updates.
        if (ai && (SpeedFactor > 0)) {
            ai.PausableUpdate();
        }
    }

    public void Lock() {
        lockCount++;
    }

    public void UnLock() {
        // The counter never goes below zero, so extra UnLock calls leave it at 0.
        lockCount = Mathf.Clamp(lockCount - 1, 0, int.MaxValue);
    }

    /// <summary>
    /// Only renderers that are enabled now are recorded, so Show does not turn on renderers that
    /// were already off before Hide.
    /// </summary>
    public void Hide() {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in renderers) {
            if (r.enabled) {
                r.enabled = false;
                renders.Add(r);
            }
        }
    }

    public void Show() {
        for (int i = 0; i < renders.Count; i++) {
            Renderer r = renders[i];
            // Renderers destroyed while hidden are skipped.
            if (r != null) {
                r.enabled = true;
            }
        }
        renders.Clear();
    }

    public void Cover(float period) {
        Covered = true;
        LastCoverTime = Stage.Instance.Time;
        coverPeriod = period;
    }

    /// <summary>
    /// Dead units ignore activations. Lightning pauses scripts and swaps a Normal unit for a zapped
    /// skeleton, icing pauses scripts under an ice block, slow-down and speed-up shift SpeedFactor
    /// by constants, debuff lowers AttackFactor and adds one aura, and stun interrupts the current
    /// ability. OnStatusEffectCanceled reverses each of these.
    /// </summary>
    void OnStatusEffectApplied(StatusEffect statusEffect) {
        if (Dead) {
            return;
        }

        switch (statusEffect.Type) {
            case StatusEffectMask.LightningStroke:
                if (Desc.Class == UnitClass.Normal) {
                    PauseScripts();
                    zappedSelection = (GameObject)PoolService.Instantiate(Constants.Instance.ZappedSkeletonPrefab);
                    zappedSelection.transform.position = Transform.position;
                    TransformHelper.SetZ(zappedSelection.transform, ZSorter.GetFrontLayerZ(Grid.y));
                    Hide();
                }
                break;
            case StatusEffectMask.Icing:
                PauseScripts();
                iceBlock = (GameObject)PoolService.Instantiate(Constants.Instance.IceBlockPrefab);
                iceBlock.transform.position = Transform.position;
                iceBlock.transform.parent = Transform;
                // The ice block sits half a unit thickness lower in z than the unit it is parented
                // to.
                TransformHelper.SetZ(iceBlock.transform, iceBlock.transform.position.z - Constants.Instance.UnitThickness * 0.5f);
                break;
            case StatusEffectMask.SlowDown:
                SpeedFactor -= Constants.Instance.SlowDownFactor;
                SendMessage("OnFreezeBegin");
                break;
            case StatusEffectMask.SpeedUp:
                SpeedFactor += Constants.Instance.SpeedUpFactor;
                RageEffect.Play(Constants.Instance.RageEffect);
                SendMessage("OnRageBegin");
                break;
            case StatusEffectMask.Debuff:
                AttackFactor -= Constants.Instance.DebuffFactor;
                if (!AuraDebuff) {
                    AuraDebuff = ((GameObject)PoolService.Instantiate(Constants.Instance.AuraDebuff)).transform;
                    AuraDebuff.parent = Transform;
                    AuraDebuff.position = shadowPosition;
                }
                break;
            case StatusEffectMask.Poison:
                PoisonEffect.Play(Constants.Instance.PosionEffect);
                break;
            case StatusEffectMask.Stun:
                AI.InterruptAbility();
                StunEffect.Play(Constants.Instance.StunEffect);
                animation.Tired = true;
                break;
        }
    }

    GameObject InstantiateEffect(GameObject prefab, Transform parent) {
        var effect = (GameObject) PoolService.Instantiate(prefab);
        // Falls back to the unit's own transform when no parent is given, then resets the local
        // transform.
        effect.transform.parent = parent ? parent : Transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
        effect.transform.localScale = Vector3.one;
        return effect;
    }

    /// <summary>
    /// Auras are anchored at the shadow's position, or at the unit's own position when it has no
    /// shadow.
    /// </summary>
    Vector3 shadowPosition { get { return Shadow != null ? Shadow.transform.position : Transform.position; } }

    /// <summary>
    /// Has no Dead check, so the deactivations run by OnDie still restore speed and attack factors,
    /// resume scripts and remove visuals.
    /// </summary>
    void OnStatusEffectCanceled(StatusEffect statusEffect) {
        switch (statusEffect.Type) {
            case StatusEffectMask.LightningStroke:
                if (Desc.Class == UnitClass.Normal) {
                    ResumeScripts();
                    PoolService.Destroy(zappedSelection);
                    Show();
                }
                break;
            case StatusEffectMask.Icing:
                ResumeScripts();
                PoolService.Destroy(iceBlock);
                // Play ice crush effect
                PoolService.Instantiate(Constants.Instance.IcingEndEffect, new Vector3(Position.x, Position.y, ZSorter.GetFrontLayerZ(Grid.y)), Quaternion.identity);
                break;
            case StatusEffectMask.SlowDown:
                SpeedFactor += Constants.Instance.SlowDownFactor;
                SendMessage("OnFreezeEnd");
                break;
            case StatusEffectMask.SpeedUp:
                SpeedFactor -= Constants.Instance.SpeedUpFactor;
                RageEffect.Stop();
                SendMessage("OnRageEnd");
                break;
            case StatusEffectMask.Debuff:
                AttackFactor += Constants.Instance.DebuffFactor;
                if (AuraDebuff) {
                    PoolService.Destroy(AuraDebuff.gameObject);
                }
                break;
            case StatusEffectMask.Poison:
                PoisonEffect.Stop();
                break;
            case StatusEffectMask.Stun:
                StunEffect.Stop();
                animation.Tired = false;
                break;
        }
    }

    void OnStatusEffectTicked(StatusEffect statusEffect) {
        switch (statusEffect.Type) {
            case StatusEffectMask.Poison:
                // Each poison tick is a Reactive poison hit that bypasses the item and ignores
                // armor in CalcDamage, and because it goes through Hit it can kill the unit.
                Hit(new HitArgs() {
                        AttackType = AttackType.Reactive,
                        Damage = Constants.Instance.PoisonDamage,
                        DamageType = DamageMask.Poison,
                        Direction = DamageDirection.Horizontal,
                        IgnoreItem = true
                });
                break;
        }
    }

    public void OnStun() {
        // An indefinite stun that lasts until OnUnStun.
        OnStun(float.MaxValue);
    }

    public void OnStun(float duration) {
        if (!HasImmunity(StatusEffectMask.Stun)) {
            GetStatusEffect(StatusEffectMask.Stun).Activate(duration);
        }
    }

    public void OnUnStun() {
        if (!HasImmunity(StatusEffectMask.Stun)) {
            GetStatusEffect(StatusEffectMask.Stun).Deactivate();
        }
    }

    public void OnLightningStroke() {
        if (!HasImmunity(StatusEffectMask.LightningStroke)) {
            // Activated with the largest int, so it lasts until OnUnLightningStroke.
            GetStatusEffect(StatusEffectMask.LightningStroke).Activate(int.MaxValue);
        }
    }

    public void OnUnLightningStroke() {
        if (!HasImmunity(StatusEffectMask.LightningStroke)) {
            GetStatusEffect(StatusEffectMask.LightningStroke).Deactivate();
        }
    }

    public void OnIce(float duration, float freezeDuration) {
        if (!HasImmunity(StatusEffectMask.Icing)) {
            // The slow-down lasts freezeDuration longer than the ice, for example OnIce(2, 3) ices
            // for 2 and slows for 5; the check is against icing immunity only.
            GetStatusEffect(StatusEffectMask.Icing).Activate(duration);
            GetStatusEffect(StatusEffectMask.SlowDown).Activate(duration+freezeDuration);
        }
    }

    public void OnFreeze(float duration) {
        if (!HasImmunity(StatusEffectMask.SlowDown)) {
            GetStatusEffect(StatusEffectMask.SlowDown).Activate(duration);
        }
    }

	public void OnBuff(float duration) {
    	if (!HasImmunity(StatusEffectMask.SpeedUp)) {
			GetStatusEffect(StatusEffectMask.SpeedUp).Activate(duration);
		}
	}

    public void OnDebuff(float duration) {
        if (!HasImmunity(StatusEffectMask.Debuff)) {
            GetStatusEffect(StatusEffectMask.Debuff).Activate(duration);
        }
    }

    public void OnPoison(int tickCount) {
        if (!HasImmunity(StatusEffectMask.Poison)) {
            // Poison is activated with a number of ticks instead of a duration.
            GetStatusEffect(StatusEffectMask.Poison).Activate(tickCount);
        }
    }

    /// <summary>
    /// Releases the detached item, raises Died, deactivates every effect so the cancel handlers
    /// undo their changes, re-enables hidden renderers and returns the unit to the pool.
    /// </summary>
    public virtual void OnDie(DeathArgs args) {
        if (detachedItem) {
            detachedItem.transform.parent = null;
            detachedItem.SendMessage("OnDropItem", this);
        }
        if (Died != null) {
            Died(this);
        }
        for (int i = 0; i < statusEffects.Count; i++) {
            var statusEffect = statusEffects[i];
            statusEffect.Deactivate();
        }
        Show();
        PoolService.Destroy(this);
    }

    public void OnSpawn(float idleTime) {
        SetIdleTime(idleTime);
        if (!string.IsNullOrEmpty(SpawnAudioItem)) {
            Sound.Instance.Play(SpawnAudioItem);
        }
    }

    /// <summary>
    /// A negative idle time leaves the animation unchanged; otherwise it sets the normalized time
    /// of the idle action.
    /// </summary>
    public void SetIdleTime(float idleTime) {
        if (idleTime >= 0) {
            var animation = GetComponentInChildren<PausableAnimation>();
            var action = animation.FindAction(animation.Idle);
            action.State.normalizedTime = idleTime;
        }
    }

    public float GetIdleTime() {
        var animation = GetComponentInChildren<PausableAnimation>();
        var action = animation.FindAction(animation.Idle);
        return action.State.normalizedTime;
    }
}

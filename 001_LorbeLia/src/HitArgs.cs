/// <summary>
/// Value passed to Unit.Hit describing a single hit: attack kind, damage amount and type,
/// direction, death kind, status effect, flags and source. One constructor copies another instance,
/// one takes explicit values with the extra effects switched off, and one fills everything from an
/// attack ability's descriptor.
/// </summary>
public struct HitArgs
{
	public AttackType AttackType;
	public int Damage;
	public DamageMask DamageType;
	public DamageDirection Direction;
	public Unit Attacker;
	public Ability Ability;
	public bool OneShot;
	public Death Death;
	public StatusEffectMask StatusEffect;
	public int StatusEffectTickCount;
	public bool CanCrit;
	public bool IgnoreItem;

	/// <summary>
	/// Copies every field one by one. Plain struct assignment gives the same result.
	/// </summary>
	public HitArgs(HitArgs args)
	{
		AttackType = args.AttackType;
		OneShot = args.OneShot;
		Damage = args.Damage;
		DamageType = args.DamageType;
		Direction = args.Direction;
		Death = args.Death;
		StatusEffect = args.StatusEffect;
		StatusEffectTickCount = args.StatusEffectTickCount;
		Attacker = args.Attacker;
		CanCrit = args.CanCrit;
		IgnoreItem = args.IgnoreItem;
		Ability = args.Ability;
	}

	/// <summary>
	/// Attacker and ability may be null, as in meteor impacts.
	/// </summary>
	public HitArgs(AttackType attackType, bool isOneShot, int damage, DamageMask type, DamageDirection direction, Death death, Unit unit, Ability ability)
	{
		AttackType = attackType;
		OneShot = isOneShot;
		Damage = damage;
		DamageType = type;
		Direction = direction;
		Death = death;
		Attacker = unit;
		Ability = ability;
		
		// These four have no parameter, so such hits carry no status effect, cannot crit and do
		// not ignore items.
		StatusEffect = 0;
		StatusEffectTickCount = 0;
		CanCrit = false;
		IgnoreItem = false;
	}

	/// <summary>
	/// desc must be non-null. Only the attack type, attacker and ability come from outside it.
	/// </summary>
	public HitArgs(AttackType type, AttackAbilityDesc desc, Unit unit, Ability ability)
	{
		AttackType = type;
		OneShot = desc.OneShot;
		Damage = desc.Damage;
		DamageType = desc.DamageType;
		Direction = desc.DamageDirection;
		Death = desc.Death;
		StatusEffect = desc.StatusEffect;
		StatusEffectTickCount = desc.StatusEffectTickCount;
		Attacker = unit;
		CanCrit = desc.CanCrit;
		IgnoreItem = desc.IgnoreItem;
		Ability = ability;
	}

    public override string ToString()
    {
        return "HitArgs: (Attacker: " + Attacker + ", Ability: " + Ability + ")";
    }
}

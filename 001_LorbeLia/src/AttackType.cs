/// <summary>
/// How a hit was dealt; only Regular hits make reactive items strike back.
/// </summary>
public enum AttackType
{
	Regular,
	Ranged,
	Reactive,
	ContinuousMelee
}

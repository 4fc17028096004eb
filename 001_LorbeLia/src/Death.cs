/// <summary>
/// How a unit dies, which picks its death animation.
/// </summary>
public enum Death
{
	Regular,
	Floor,
	RunAway,
	FallUnderground,
	PileOfAshes,
	Squash,
	Lightning,
	Asphyxia
}

/// <summary>
/// The kinds of outcome of a mystery pickup.
/// </summary>
public enum MysteryEntryType
{
	Moonstone,
	Gold,
	Card,
	FillerViking,
	SpecialViking,
	Explosion,
	ClearCooldown
}

/// <summary>
/// Whether the AI casts an ability itself or another ability drives it: an Auto ability runs when
/// no Normal one is valid.
/// </summary>
public enum AbilityPriority
{
	Auto,
	Slave,
	Normal
}

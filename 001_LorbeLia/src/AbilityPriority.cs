/// <summary>
/// Whether the AI casts an ability itself or another ability drives it.
/// </summary>
public enum AbilityPriority
{
	Auto,
	Slave
}

/// <summary>
/// How a spawn block randomizes its spawns.
/// </summary>
public enum RandomizationType
{
	None,
	Block,
	Interval
}

/// <summary>
/// How a spawn block sends its vikings.
/// </summary>
public enum SpawnBlockType
{
	Empty,
	Trickle,
	Wave,
	Scripted
}

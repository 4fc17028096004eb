/// <summary>
/// Where a spawn block drops its pickables.
/// </summary>
public enum SpawnPickableType
{
	None,
	VikingPosition,
	Coordinate,
	DefaultCoord
}

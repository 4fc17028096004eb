/// <summary>
/// How a level ended.
/// </summary>
public enum LevelEndType
{
	Victory,
	Defeat,
	Surrender,
	Retry
}

/// <summary>
/// Where a level stands while it runs and how it was left.
/// </summary>
public enum LevelState
{
	Playing,
	Victory,
	Defeat,
	Surrender,
	Retry
}

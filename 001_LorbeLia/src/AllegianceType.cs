/// <summary>
/// Whose side a multiplayer unit is on.
/// </summary>
public enum AllegianceType
{
	Opponent
}

/// <summary>
/// Whether an ability acts on its unit's enemies or its friends.
/// </summary>
public enum TargetSide
{
	Enemy,
	Friend
}

/// <summary>
/// Direction of an ability relative to the way its unit's side advances.
/// </summary>
public enum AbilityDirection
{
	Forward,
	Backward
}

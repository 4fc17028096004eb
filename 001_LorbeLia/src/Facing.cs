/// <summary>
/// The way an entity looks along the field's rows.
/// </summary>
public enum Facing
{
	Right,
	Left
}

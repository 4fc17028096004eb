/// <summary>
/// Kind of a multiplayer field.
/// </summary>
public enum FieldType
{
	Normal
}

/// <summary>
/// What a unit or its item is made of; wood burns.
/// </summary>
public enum ItemMaterial
{
	Wood,
	Rock,
	Metal
}

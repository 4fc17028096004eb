/// <summary>
/// Something that picks among weighted entries; CalculateMaxWeight is the sum their weights span.
/// </summary>
public interface IWeightedEntries
{
	float CalculateMaxWeight();
}

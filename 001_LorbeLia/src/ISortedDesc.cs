/// <summary>
/// A descriptor listed in the order of its SortOrder.
/// </summary>
public interface ISortedDesc
{
	int SortOrder { get; }
}

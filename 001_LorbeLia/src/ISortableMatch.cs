using System;

/// <summary>
/// A game or challenge in the multiplayer list, ordered by SortOrder and then by Updated.
/// </summary>
public interface ISortableMatch
{
	int SortOrder { get; }

	DateTime Updated { get; }
}

using System;

/// <summary>
/// Grid highlights shown while an ability is dragged.
/// </summary>
[Flags]
public enum TargetingFlag
{
	HighlightColumn = 1 << 0,
	HighlightRow = 1 << 1
}

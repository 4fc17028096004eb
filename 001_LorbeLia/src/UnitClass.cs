using System;

/// <summary>
/// Unit ranks; abilities list the ranks they affect.
/// </summary>
[Flags]
public enum UnitClass
{
	Normal = 1 << 0,
	Elite = 1 << 1,
	Boss = 1 << 2
}

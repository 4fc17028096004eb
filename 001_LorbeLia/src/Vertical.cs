using System;

/// <summary>
/// Height at which a unit stands; abilities list the heights they reach.
/// </summary>
[Flags]
public enum Vertical
{
	Underground = 1 << 0,
	Ground = 1 << 1,
	Air = 1 << 2
}

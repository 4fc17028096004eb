using System;

/// <summary>
/// Kinds of damage; units list the ones they are immune to.
/// </summary>
[Flags]
public enum DamageMask
{
	Physical = 1 << 0,
	Electricity = 1 << 1,
	Fire = 1 << 2,
	Lava = 1 << 3,
	Poison = 1 << 4
}

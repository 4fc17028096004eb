using System;

/// <summary>
/// Status effects a hit can give; units list the ones they are immune to.
/// </summary>
[Flags]
public enum StatusEffectMask
{
	SpeedUp = 1 << 0,
	SlowDown = 1 << 1,
	Icing = 1 << 2,
	Debuff = 1 << 3,
	Poison = 1 << 4,
	LightningStroke = 1 << 5,
	Stun = 1 << 6
}

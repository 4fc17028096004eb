using System;

/// <summary>
/// The level's progress bars; a level shows every bar whose bits it sets.
/// </summary>
[Flags]
public enum ProgressBarType
{
	Off = 0,
	Round = 1 << 0,
	Progress = 1 << 1,
	BossHealth = 1 << 2,
	GatherMoonstone = 1 << 3,
	Heal = 1 << 4,
	Timer = 1 << 5
}

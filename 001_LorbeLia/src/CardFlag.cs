using System;

/// <summary>
/// What a card holds or unlocks; a card carries several at once.
/// </summary>
[Flags]
public enum CardFlag
{
	Troll = 1 << 0,
	Viking = 1 << 1,
	Spell = 1 << 2,
	StoryItemUnlock = 1 << 3,
	SlotUnlock = 1 << 4,
	DifficultyUnlock = 1 << 5,
	GateUnlock = 1 << 6,
	Multiplayer = 1 << 7,
	Singleplayer = 1 << 8,
	AlwaysUnlocked = 1 << 9,
	ShopItem = 1 << 10,
	Hidden = 1 << 11,
	Magic = 1 << 12,
	Upgrade = 1 << 13,
	Info = 1 << 14
}

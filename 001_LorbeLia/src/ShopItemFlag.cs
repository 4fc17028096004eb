using System;

/// <summary>
/// Shop tab and unlock flags of a shop item; Undefined (0) matches every item in IsAnyFlag.
/// </summary>
[Flags]
public enum ShopItemFlag
{
	Undefined = 0,
	Bundle = 1 << 0,
	Magic = 1 << 1,
	Riches = 1 << 2,
	Troll = 1 << 3,
	Upgrade = 1 << 4,
	Gate = 1 << 5,
	Ads = 1 << 6,
	Facebook = 1 << 7,
	AlwaysUnlocked = 1 << 8
}

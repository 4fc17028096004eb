using System;

/// <summary>
/// Kinds of notification; None (0) matches every notification in IsAnyFlag.
/// </summary>
[Flags]
public enum NotificationFlag
{
	None = 0,
	ValhallaUnlocked = 1 << 0,
	SocialInviteReward = 1 << 1,
	AdServiceCoinsReceived = 1 << 2,
	SocialConnectReward = 1 << 3,
	SocialPostReward = 1 << 4,
	GuardUnlocked = 1 << 5
}

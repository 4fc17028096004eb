using System;
using UnityEngine;

/// <summary>
/// Pays the invite reward for each friend who joined through the player's invite: the game
/// server lists them in the player's Invites, and those beyond the ones already rewarded are new.
/// </summary>
public class InviteService : ServiceSingleton<InviteService>
{
	public static event Action<ServerPlayer.InviteData> InviteRewardReceived;

	[SerializeField]
	private RewardOfferDesc inviteReward;

	/// <summary>
	/// Invites announced in this session and not yet shown, so a later update does not repeat them.
	/// </summary>
	private int announcedCount;

	public static RewardOfferDesc InviteGoldReward
	{
		get { return Instance.inviteReward; }
	}

	public Reward Reward
	{
		get { return inviteReward != null ? inviteReward.Reward : null; }
	}

	public bool IsRewardAvailable()
	{
		return inviteReward != null;
	}

	protected override void InitializeService()
	{
		Singleton<MultiplayerService>.Instance.PlayerLoggedInEvent += OnPlayerUpdated;
		Singleton<MultiplayerService>.Instance.PlayerUpdatedEvent += OnPlayerUpdated;
	}

	private void OnPlayerUpdated(ServerPlayer player)
	{
		if (player == null || player.Invites == null || inviteReward == null)
		{
			return;
		}

		int start = Mathf.Max(announcedCount, GameProgress.InviteRewardsAcceptedCount);
		for (int i = start; i < player.Invites.Length; i++)
		{
			Analytics.LogEvent("InviteRewardReceived");
			inviteReward.UnlockReward();
			if (InviteRewardReceived != null)
			{
				InviteRewardReceived(player.Invites[i]);
			}
		}
		announcedCount = Mathf.Max(start, player.Invites.Length);
	}
}

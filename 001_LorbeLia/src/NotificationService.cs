/*
 * Collects notifications in a static list as reward and unlock events arrive, and lets popup code
 * query and remove them. Each source event becomes one Notification with its flag and, for
 * rewards, the gold amount. AddNotification appends it and raises NewNotificationEvent. Consumers
 * fetch the oldest notification matching a flag mask with FirstNotification and delete it by
 * reference with RemoveNotification.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class NotificationService : ServiceSingleton<NotificationService>
{
	/// <summary>
	/// Kept in insertion order, which makes FirstNotification return the oldest match.
	/// </summary>
	private static readonly List<Notification> Notifications = new List<Notification>();

	public static event Action<Notification> NewNotificationEvent;

	protected override void InitializeService()
	{
		InviteService.InviteRewardReceived += OnInviteRewardReceived;
		// Removing before adding keeps this handler from being attached twice if initialization
		// runs again; the other subscriptions here do not do this.
		AdService.GoldAwarded -= OnAdServiceGoldAwarded;
		AdService.GoldAwarded += OnAdServiceGoldAwarded;
		Campaign.StageUnlocked += OnStageUnlocked;
		Singleton<FacebookService>.Instance.ConnectRewardAvailable += OnFacebookConnectRewardAvailable;
		Singleton<FacebookService>.Instance.ShareRewardAvailable += OnFacebookRewardAvailable;
		Singleton<TwitterService>.Instance.ShareRewardAvailable += OnTwitterRewardAvailable;
		Deck.CardAdded += OnCardAddedToDeck;
	}

	private void OnFacebookConnectRewardAvailable(Reward reward)
	{
		var notification = new Notification
		{
			Flags = NotificationFlag.SocialConnectReward,
			GoldReward = reward.Gold
		};
		AddNotification(notification);
	}

	private void OnTwitterRewardAvailable(Reward reward)
	{
		var notification = new Notification
		{
			Flags = NotificationFlag.SocialPostReward,
			GoldReward = reward.Gold
		};
		AddNotification(notification);
	}

	/// <summary>
	/// Facebook and Twitter shares both produce SocialPostReward, so they use the same localization
	/// keys.
	/// </summary>
	private void OnFacebookRewardAvailable(Reward reward)
	{
		var notification = new Notification
		{
			Flags = NotificationFlag.SocialPostReward,
			GoldReward = reward.Gold
		};
		AddNotification(notification);
	}

	private static void OnStageUnlocked(StageDesc stageDesc)
	{
		// Only unlocking Forest_Horde creates a notification; other stages are ignored.
		if (stageDesc != StageRegistry.Forest_Horde) return;
		var notification = new Notification { Flags = NotificationFlag.ValhallaUnlocked };
		AddNotification(notification);
	}

	private static void OnCardAddedToDeck(Card card)
	{
		if (null == card || card.Desc != CardRegistry.CardUnlock_LastChance) return;
		var notification = new Notification { Flags = NotificationFlag.GuardUnlocked };
		AddNotification(notification);
	}

	private static void OnAdServiceGoldAwarded(int gold)
	{
		// A zero award is ignored; any other value, including a negative one, is queued.
		if (0 == gold) return;
		var notification = new Notification { Flags = NotificationFlag.AdServiceCoinsReceived, GoldReward = gold };
		AddNotification(notification);
	}

	public static void CheckForNewNotifications()
	{
		if (Singleton<AdService>.Instance.IsAdsEnabled)
		{
			Singleton<AdService>.Instance.RequestAdGoldReward();
		}
	}

	/// <summary>
	/// Returns the first notification that has any of the given flags.
	/// </summary>
	/// <param name="flag"></param>
	/// <returns></returns>
	public static Notification FirstNotification(NotificationFlag flag)
	{
		for (int index = 0; index < Notifications.Count; index++)
		{
			Notification notification = Notifications[index];
			// With flag None every notification matches, so the oldest of any kind is returned.
			if (notification.IsAnyFlag(flag))
			{
				return notification;
			}
		}

		return null;
	}

	public static void RemoveNotification(Notification notification)
	{
		Notification notificationToRemove = null;
		for (int index = 0; index < Notifications.Count; index++)
		{
			Notification note = Notifications[index];
			// Matching is by reference, so an equal-looking notification that was never queued is
			// not found and is only logged.
			if (note == notification)
			{
				notificationToRemove = note;
				break;
			}
		}
		if (notificationToRemove == null)
		{
			Log.ErrorNullRef("Notification", "node");
			return;
		}
		Notifications.Remove(notificationToRemove);
	}

	private static void OnInviteRewardReceived(ServerPlayer.InviteData inviteData)
	{
		var notification = new Notification()
		{
			Flags = NotificationFlag.SocialInviteReward,
			FacebookName = inviteData.FacebookName,
			GoldReward = InviteService.InviteGoldReward.Reward.Gold
		};
		AddNotification(notification);
	}

	private static void AddNotification(Notification notification)
	{		
		// There is no duplicate check: the same event firing twice queues two notifications.
		Notifications.Add(notification);
		if (NewNotificationEvent != null)
		{
			NewNotificationEvent(notification);
		}
	}
}

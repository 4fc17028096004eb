/*
 * Shows queued notifications as popups when the GUI enters chosen states. Each of the three
 * inspector lists maps state names of one GUI state machine to a notification flag mask. Entering
 * a mapped state starts a single coroutine that pops matching notifications one at a time, waiting
 * for each to close. Entering an unmapped state in any machine clears showPopups, which ends that
 * coroutine. Notifications are removed from NotificationService as soon as they are shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NotificationPopupService : ServiceSingleton<NotificationPopupService>
{
	[SerializeField]
	private List<NotificationState> mainFSM;

	[SerializeField]
	private List<NotificationState> playFSM;
	
	[SerializeField]
	private List<NotificationState> shopFSM;
	
	private bool showPopups;
	
	protected override void InitializeService()
	{
		// Without a MainGUIFSM instance nothing is subscribed, so state changes never show popups.
		if (Singleton<MainGUIFSM>.HasInstance())
		{
			Singleton<MainGUIFSM>.Instance.MainFSM.StateChanged += OnMainFSMStateChanged;
			// Each handler is also called once with the current state, so a state that is already
			// active at startup is handled; fromState is unused and passed as null.
			OnMainFSMStateChanged(null, Singleton<MainGUIFSM>.Instance.MainFSM.CurrentState);

			Singleton<MainGUIFSM>.Instance.PlayFSM.StateChanged += OnPlayFSMStateChanged;
			OnPlayFSMStateChanged(null, Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentState);

			Singleton<MainGUIFSM>.Instance.ShopFSM.StateChanged += OnShopFSMStateChanged;
			OnShopFSMStateChanged(null, Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentState);

            CampaignMapPanel.StageHighligted += CampaignWorldOnStageHighligted;
		}
	}

    private void CampaignWorldOnStageHighligted(StageDesc stageDesc)
    {
        // This coroutine loops only while showPopups is already true; otherwise it just triggers
        // the notification check and ends.
        if (stageDesc.IsHorde)
            StartCoroutine(ShowAllPopupsOfType(NotificationFlag.ValhallaUnlocked));
    }

    private void OnShopFSMStateChanged(State fromState, State toState)
	{
		// toState's name is matched against the inspector entries; no match yields null, which
		// stops popups.
		NotificationState notificationState = shopFSM.FindFirstOrDefault<NotificationState>(state => state.StateName == toState.Name);
		ShowNotifState(notificationState);
	}

	private void OnPlayFSMStateChanged(State fromState, State toState)
	{
		NotificationState notificationState = playFSM.FindFirstOrDefault<NotificationState>(state => state.StateName == toState.Name);
		ShowNotifState(notificationState);
	}

	private void OnMainFSMStateChanged(State fromState, State toState)
	{
		NotificationState notificationState = mainFSM.FindFirstOrDefault<NotificationState>(state => state.StateName == toState.Name);
		ShowNotifState(notificationState);
	}

	private void ShowNotifState(NotificationState notifState)
	{
		if (null != notifState)
		{
			// Typically we're given an empty state before the notifState,
			// but we only want to launch one coroutine.
			if (!showPopups)
			{
				showPopups = true;
				StartCoroutine(ShowAllPopupsOfType(notifState.Flag));
			}
		}
		else
		{
			// Any machine entering an unmapped state lands here, so a change in one machine can
			// stop popups that another machine started.
			showPopups = false;
		}
	}

	private IEnumerator ShowAllPopupsOfType(NotificationFlag flag)
	{
		// We need to explicitly check for new notifications since the user may
		// have added a card (triggering an ad Reward), but didn't engage the ad itself.
		NotificationService.CheckForNewNotifications();
		while (showPopups)
		{
			Notification notificationToPop = NotificationService.FirstNotification(flag);
			if (null == notificationToPop)
			{
				yield return null;
				continue;
			}
			ShowNotificationPopup(notificationToPop);
			// The shown notification has already been removed from the service, so the next
			// FirstNotification call returns a different one.
			while (!notificationToPop.Closed && showPopups)
			{
				yield return null;
			}
		}
	}

	private static void ShowNotificationPopup(Notification notification)
	{
		// Test a null condition, but under normal circumstances this condition
		// should not be possible.
		if (null == notification)
		{
			Log.ErrorNullRef("Notification", "notification");
			return;
		}
		// Only the exact SocialInviteReward value counts. A combined flag value reaches the
		// default branch and throws before the notification is removed.
		if (notification.Flags == NotificationFlag.SocialInviteReward)
		{
			GameProgress.InviteRewardsAcceptedCount++;
		}
		switch (notification.Flags)
		{
			case NotificationFlag.AdServiceCoinsReceived:
			case NotificationFlag.SocialInviteReward:
			case NotificationFlag.SocialConnectReward:
			case NotificationFlag.SocialPostReward:
				Singleton<PopupService>.Instance.ShowGoldRewardPopup(notification);
				break;

			case NotificationFlag.ValhallaUnlocked:
			case NotificationFlag.GuardUnlocked:
				Singleton<PopupService>.Instance.ShowDialogPopupLocalized(GetTitleLoc(notification), GetDescriptionLoc(notification), "OK".Get(), () => ClosePopup(notification));
				break;

			default:
				throw new ArgumentOutOfRangeException();
		}
		NotificationService.RemoveNotification(notification);
	}

	public static string GetTitleLoc(Notification notification)
	{
		string fbName = notification.FacebookName;
		// The key is built from the flag name, so ValhallaUnlocked gives
		// "Notification.ValhallaUnlocked.Title", and the localized text can place the social name
		// at {0}.
		string titleKey = "Notification." + notification.Flags + ".Title";
		string localizedTitleFormat = titleKey.Get();
		string localizedTitle = string.Format(localizedTitleFormat, fbName);
		return localizedTitle;
	}

	public static string GetDescriptionLoc(Notification notification)
	{
		string fbName = notification.FacebookName;
		string descriptionKey = "Notification." + notification.Flags + ".Text";
		string localizedDescriptionFormat = descriptionKey.Get();
		// {0} is the social name and {1} is the gold amount.
		string localizedDescription = string.Format(localizedDescriptionFormat, fbName, notification.GoldReward);
		return localizedDescription;
	}

	private static void ClosePopup(Notification notification)
	{
		// Marking the notification closed releases the wait loop in ShowAllPopupsOfType.
		notification.Close();
		DialogPopup.CloseDialog();
	}
}

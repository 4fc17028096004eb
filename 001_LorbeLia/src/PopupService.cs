/*
 * Central entry point for dialog, alert, share, Twitter, gold-reward, achievement and promo-code
 * popups. Popups held in screens go through a SceneLoad field: Load gets this object and a
 * callback that opens the popup's singleton. Alerts and system popups go straight to their
 * services. Achievement unlocks are hooked in Initialize and unhooked in Shutdown.
 */
using System;
using UnityEngine;

/// <summary>
/// Opens the game's popups. A popup's screen is loaded on first use, then the popup is filled in.
/// </summary>
public class PopupService : Singleton<PopupService>
{
	/// <summary>
	/// Each field is the screen holding one popup, assigned in the inspector.
	/// </summary>
	[SerializeField] private SceneLoad dialogPopup;
	[SerializeField] private SceneLoad twitterPopup;
	[SerializeField] private SceneLoad goldRewardPopup;
	[SerializeField] private SceneLoad promoCodePopup;
	[SerializeField] private SceneLoad achievementPopup;

	protected override void Initialize()
	{
		// From here on, every unlocked achievement opens the achievement popup.
		AchievementService.AchievementUnlocked += ShowAchievementPopup;
	}

	protected override void Shutdown()
	{
		// Unsubscribing keeps the static event from holding this service after shutdown.
		AchievementService.AchievementUnlocked -= ShowAchievementPopup;
	}

	public void ShowDialogPopup(PopupDescriptor descriptor, Action ok, Action cancel)
	{
		ShowDialogPopup(descriptor.TitleKey, descriptor.DescriptionKey, descriptor.OkButtonKey, ok, descriptor.CancelButtonKey, cancel);
	}

	/// <summary>
	/// The texts are localization keys.
	/// </summary>
	public void ShowDialogPopup(string titleKey, string messageKey, string okKey, Action ok, string cancelKey, Action cancel)
	{
		// Chains to the overload with localize set to true.
		ShowDialogPopup(titleKey, messageKey, true, okKey, ok, cancelKey, cancel);
	}

	public void ShowDialogPopup(string title, string message, bool localize, string okText, Action ok, string cancelText, Action cancel)
	{
		if (localize)
		{
			title = title.Get();
			message = message.Get();
			okText = okText.Get();
			// Only the cancel text is null-checked, since a null cancel text means a one-button
			// popup.
			cancelText = cancelText != null ? cancelText.Get() : null;
		}
		ShowDialogPopupLocalized(title, message, okText, ok, cancelText, cancel);
	}

	/// <summary>
	/// The texts are shown as they are; without a cancel text the popup has one button.
	/// </summary>
	public void ShowDialogPopupLocalized(string title, string message, string okText, Action ok, string cancelText = null, Action cancel = null)
	{
		// The texts and actions are captured by the lambda and used when the load calls back.
		dialogPopup.Load(this, scene => Singleton<DialogPopup>.Instance.Open(title, message, okText, ok, cancelText, cancel));
	}

	public void ShowSystemPopup(string title, string message, Action<string> callback, params string[] buttonLabels)
	{
		// Goes straight to the SystemPopup singleton, with no scene load.
		Singleton<SystemPopup>.Instance.Show(title, message, callback, buttonLabels);
	}

	public void ShowAlertDismiss(string title, string message)
	{
		// Passes no callback, so dismissing the alert does nothing further.
		Singleton<SystemDialogService>.Instance.ShowAlertDismiss(title, message, null);
	}

	public void ShowShareThankYou()
	{
		ShowAlertDismiss("Share.ThankYou.Title".Get(), "Share.ThankYou.Message".Get());
	}

	public void ShowShareFailed(string error)
	{
		// The error is only logged; the player sees a fixed localized message.
		Log.Warn("Popup", "Share failed: " + error);
		ShowAlertDismiss("Share.Failed.Title".Get(), "Share.Failed.Message".Get());
	}

	public void ShowConnectFailed()
	{
		ShowAlertDismiss("Social.ConnectFailed.Title".Get(), "Social.ConnectFailed.Message".Get());
	}

	public void ShowTwitterPopup(string message, Action<object> success, Action<string> failed)
	{
		twitterPopup.Load(this, scene => Singleton<TwitterPopup>.Instance.Open(message, success, failed));
	}

	public void ShowGoldRewardPopup(Notification notification)
	{
		// The notification is handed to the popup as it is.
		goldRewardPopup.Load(this, scene => Singleton<GoldRewardPopup>.Instance.Open(notification));
	}

	public void ShowAchievementPopup(AchievementDesc achievement)
	{
		achievementPopup.Load(this, scene => Singleton<AchievementPopup>.Instance.Open(achievement));
	}

	public void ShowPromoCodePopup()
	{
		promoCodePopup.Load(this, scene => Singleton<PromoCodePopup>.Instance.Open());
	}
}

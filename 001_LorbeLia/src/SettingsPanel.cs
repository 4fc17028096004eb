/*
 * Builds and runs the settings dialog. UpdateLayout clears a grid and refills it with rows for
 * language, sound and music volume, optional vibration, Facebook and Twitter login or logout,
 * promo code, restore purchases and the player id. Layout is skipped until Start has seen
 * GameProgress loaded. It is rebuilt on enable, on Open, and one second after a social dialog
 * closes, so connection changes show up. Closing sends the settings state machine to Off. In the
 * editor, when the Settings scene is loaded, the panel reopens a second after start and after
 * every close.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SettingsPanel : GUIComponentPanel<SettingsPanel>
{
	/// <summary>
	/// Set once GameProgress is loaded. UpdateLayout returns early before then, because it reads
	/// GameProgress.Instance.PlayerId.
	/// </summary>
	private bool started;

	[SerializeField]
	private DialogPanel dialogPanel;

	public new IEnumerator Start()
	{
		while (!GameProgress.HasInstance() || !GameProgress.Instance.Loaded)
		{
			yield return null;
		}

		started = true;

		if (Application.isEditor && Application.loadedLevelName == "Settings")
		{
			yield return new WaitForSeconds(1.0f);
			Open(Vector3.zero);
		}
	}

	public void Open(Vector3 position)
	{
		UpdateLayout();
		dialogPanel.Open(position, TurnOff);
	}

	public void Close()
	{
		dialogPanel.Close(TurnOff);
	}

	private void TurnOff()
	{
		if (MainGUIFSM.HasInstance())
		{
			MainGUIFSM.Instance.SettingsFSM.Go("Off");
		}

		if (Application.isEditor && Application.loadedLevelName == "Settings")
		{
			StartCoroutine(WaitAndLoadAgain());
		}
	}

	private IEnumerator WaitAndLoadAgain()
	{
		yield return new WaitForSeconds(1.0f);
		Open(Vector3.zero);
	}

	public void OnEnable()
	{
		ClientVersion.Instance.CreateVersion();

		UpdateLayout();
	}

	private void UpdateLayout()
	{
		if (!started)
		{
			return;
		}

		// Removes the rows from earlier calls so repeated rebuilds do not stack duplicates.
		Grid.DestroyItems();

		AddPopup("Settings.Language", Localization.knownLanguages.ToList(), OnLanguageChanged, LocalizationExt.Language);
		AddSlider("Settings.Sound", OnSoundVolumeChanged, Sound.Instance.Volume);
		AddSlider("Settings.Music", OnMusicVolumeChanged, Music.Instance.Volume);

		// The vibration row is added only on devices that report vibration as possible.
		if (VibrationService.Instance.IsVibratePossible)
		{
			AddToggle("Settings.Vibration", OnVibrationToggled, VibrationService.Instance.IsVibrateEnabled);
		}

		if (FacebookService.Instance.IsConnected)
		{
			AddButton("Settings.Facebook", "Settings.LogOut", LogoutOfFacebook);
		}
		else
		{
			AddButton("Settings.Facebook", "Settings.Login", LoginToFacebook);
		}

		if (TwitterService.Instance.IsConnected)
		{
			AddButton("Settings.Twitter", "Settings.LogOut", LogoutOfTwitter);
		}
		else
		{
			AddButton("Settings.Twitter", "Settings.Login", LoginToTwitter);
		}

		AddButton("Settings.PromoCode", "Settings.EnterCode", EnterCodePopup);

		if (!GameProgress.IsPremium)
		{
			// The final argument is true only when the shop service exists, is initialized and
			// supports restoring.
			AddButton("Settings.Shop", "Settings.RestorePurchases", OnRestoreTransactions, ShopService.HasInstance() && ShopService.Instance.IsInitialized && ShopService.Instance.IsRestoreTransactionsAvailable);
		}

		AddLabel("Settings.UserId", GameProgress.Instance.PlayerId);

		Grid.Reposition();
	}

	private void EnterCodePopup()
	{
		PopupService.Instance.ShowPromoCodePopup();
	}

	private void LoginToTwitter()
	{
		Analytics.LogEvent("TwitterConnect", "Source", Name);

		// On success, DialogPopupClose runs and triggers the delayed rebuild, so the row switches
		// to Log Out.
		TwitterService.Instance.Connect(DialogPopupClose, null);
	}

	private void LoginToFacebook()
	{
		Analytics.LogEvent("FacebookConnect", "Source", Name);	
	
		FacebookService.Instance.Connect(DialogPopupClose, null);
	}

	private void LogoutOfTwitter()
	{
		string title = LocalizationExt.Get("Social.TwitterLogOut.Title");
		string message = LocalizationExt.Get("Social.TwitterLogOut.Message");
		string logOutButton = LocalizationExt.Get("LogOut");
		string dismissButton = LocalizationExt.Get("Dismiss");
		PopupService.Instance.ShowDialogPopupLocalized(title, message, logOutButton, TwitterLogOut, dismissButton, DialogPopupClose);
	}

	private void TwitterLogOut()
	{
		Analytics.LogEvent("TwitterDisconnect", "Source", Name);

		TwitterService.Instance.Disconnect();
		DialogPopupClose();
	}

	private void DialogPopupClose()
	{
		if (DialogPopup.HasInstance())
		{
			DialogPopup.Instance.Close();
		}

		// Runs even when no dialog popup exists, so the layout is always refreshed one second
		// later.
		StartCoroutine(WaitForUpdateLayout());
	}

	private void LogoutOfFacebook()
	{
		string title = LocalizationExt.Get("Social.FacebookLogOut.Title");
		string message = LocalizationExt.Get("Social.FacebookLogOut.Message");
		string logOutButton = LocalizationExt.Get("LogOut");
		string dismissButton = LocalizationExt.Get("Dismiss");
		PopupService.Instance.ShowDialogPopup(title, message, logOutButton, FacebookLogOut, dismissButton, DialogPopupClose);
	}

	private void FacebookLogOut()
	{
		Analytics.LogEvent("FacebookDisconnect", "Source", Name);

		FacebookService.Instance.Disconnect();
		DialogPopupClose();
	}

	private void OnRestoreTransactions()
	{
		ShopService.Instance.RestoreTransactions();
	}

	private void OnLanguageChanged()
	{
		UIPopupList popupList = UIPopupList.current;
		// NGUI sets UIPopupList.current to the list raising this callback, and only while the
		// event is being handled.
		LocalizationExt.Language = popupList.value;
	}

	private void OnVibrationToggled()
	{
		UIToggle toggle = UIToggle.current;
		VibrationService.Instance.IsVibrateEnabled = toggle.value;
	}

	private void OnSoundVolumeChanged()
	{
		UIProgressBar progressBar = UIProgressBar.current;
		// The slider value runs from 0 to 1 and is used directly as the volume.
		Sound.Instance.Volume = progressBar.value;
	}

	private void OnMusicVolumeChanged()
	{
		UIProgressBar progressBar = UIProgressBar.current;
		Music.Instance.Volume = progressBar.value;
	}

	/// <summary>
	/// The one-second delay gives the connect or disconnect time to change IsConnected before the
	/// rows are rebuilt.
	/// </summary>
	private IEnumerator WaitForUpdateLayout()
	{
		yield return new WaitForSeconds(1.0f);
		UpdateLayout();
	}
}

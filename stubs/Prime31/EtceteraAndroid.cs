// Stand-in for the Prime31 Etcetera Android plugin: notifications, alerts, review prompt and SMS composer (the messaging app's sms: address). Nothing is shown:
// each notification scheduled or cancelled, each alert and the review prompt is printed, and an alert is answered through AnswerAlert.
using System;
using System.Collections.Generic;

public static class EtceteraAndroid
{
	public class Notification
	{
		public int RequestCode;
		public DateTime FireDate;
		public string Title;
		public string Subtitle;
		public string TickerText;
		public string ExtraData;
	}

	private static int nextRequestCode = 1;

	// The buttons of the alert on the screen; none while no alert is shown.
	private static string[] alertButtons = new string[0];

	/// <summary>The notifications scheduled on the device and not cancelled.</summary>
	public static readonly List<Notification> ScheduledNotifications = new List<Notification>();

	public static void checkForNotifications()
	{
	}

	public static void cancelAllNotifications()
	{
		foreach (Notification n in ScheduledNotifications) UnityEngine.Debug.Log("Etcetera: notification " + n.RequestCode + " cancelled");
		ScheduledNotifications.Clear();
	}

	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		if (requestCode == 0) requestCode = nextRequestCode++;
		ScheduledNotifications.Add(new Notification
		{
			RequestCode = requestCode,
			FireDate = DateTime.Now.AddSeconds(secondsFromNow),
			Title = title,
			Subtitle = subtitle,
			TickerText = tickerText,
			ExtraData = extraData
		});
		UnityEngine.Debug.Log("Etcetera: notification " + requestCode + " scheduled in " + secondsFromNow + " s: " + title + " / " + subtitle);
		return requestCode;
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
		UnityEngine.Debug.Log("Etcetera: review " + title + ": " + message);
	}

	/// <summary>The device's messaging app is the SMS composer.</summary>
	public static bool isSMSComposerAvailable()
	{
		return true;
	}

	/// <summary>Opens the messaging app with the body, as the device does for an sms: address.</summary>
	public static void showSMSComposer(string body)
	{
		UnityEngine.Application.OpenURL("sms:?body=" + Uri.EscapeDataString(body));
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		alertButtons = negativeButton == null ? new[] { positiveButton } : new[] { positiveButton, negativeButton };
		UnityEngine.Debug.Log("Etcetera: alert " + title + ": " + message + " [" + string.Join("] [", alertButtons) + "]");
	}

	/// <summary>Presses that button of the alert on the screen, which closes it and raises alertButtonClickedEvent; false when it has none of that name.</summary>
	public static bool AnswerAlert(string button)
	{
		if (Array.IndexOf(alertButtons, button) < 0) return false;
		alertButtons = new string[0];
		EtceteraAndroidManager.FireAlertButtonClicked(button);
		return true;
	}
}

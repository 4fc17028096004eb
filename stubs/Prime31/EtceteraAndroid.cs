// Stand-in for the Prime31 Etcetera Android plugin: notifications, alerts, review prompt and SMS composer; nothing is shown.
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

	/// <summary>The notifications scheduled on the device and not cancelled.</summary>
	public static readonly List<Notification> ScheduledNotifications = new List<Notification>();

	public static void checkForNotifications()
	{
	}

	public static void cancelAllNotifications()
	{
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
		return requestCode;
	}

	public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
	{
	}

	/// <summary>This machine has no SMS composer.</summary>
	public static bool isSMSComposerAvailable()
	{
		return false;
	}

	public static void showSMSComposer(string body)
	{
	}

	public static void showAlert(string title, string message, string positiveButton)
	{
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
	}
}

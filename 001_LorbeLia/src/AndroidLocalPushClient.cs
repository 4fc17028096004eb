/*
 * Forwards local notification calls to the EtceteraAndroid plugin, turning the absolute fire date
 * into a delay in seconds.
 */
using System;

public class AndroidLocalPushClient : ILocalPushClient
{
	public void Initialize()
	{
		EtceteraAndroid.checkForNotifications();
	}

	public void CancelAllNotifications()
	{
		EtceteraAndroid.cancelAllNotifications();
	}

	public void ScheduleNotification(DateTime fireDate, string title, string text, string action)
	{
		// The delay is measured from now and rounded to whole seconds, so a date 90.7 s ahead
		// gives 91.
		long seconds = Convert.ToInt64((fireDate - DateTime.Now).TotalSeconds);
		EtceteraAndroid.scheduleNotification(seconds, title, text, string.Empty, string.Empty, 0);
	}
}

using System;

/// <summary>
/// A platform's local notifications, as LocalPushService drives them.
/// </summary>
public interface ILocalPushClient
{
	void CancelAllNotifications();

	void ScheduleNotification(DateTime fireDate, string title, string text, string action);
}

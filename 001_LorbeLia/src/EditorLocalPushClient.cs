/*
 * ILocalPushClient implementation whose every call does nothing.
 */
using System;

public class EditorLocalPushClient : ILocalPushClient
{
	public void Initialize()
	{}

	public void CancelAllNotifications()
	{}

	public void ScheduleNotification(DateTime fireDate, string title, string text, string action)
	{}
}

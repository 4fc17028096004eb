/*
 * Keeps the list of local notification descriptions and schedules them through the Android client
 * while the app is paused. It cancels them again on resume, so pending ones are dropped once the
 * game is back in front.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalPushService : ServiceSingleton<LocalPushService>
{
	private static ILocalPushClient current = null;

	[SerializeField] private List<LocalPushDesc> entries;

	protected override void InitializeService()
	{
		for(int i=0;i<entries.Count;++i)
		{
			var entry = entries[i];
			entry.Initialize();
		}

		current = new AndroidLocalPushClient();

		OnLocalize();

		// Clears anything left scheduled from an earlier pause.
		CancelAllNotifications();
	}

	public void OnLocalize()
	{
		for(int i=0;i<entries.Count;++i)
		{
			var entry = entries[i];
			entry.OnLocalize();
		}
	}

	public void CancelAllNotifications()
	{
		if(current != null)
		{
			current.CancelAllNotifications();
		}
	}

	public void DebugNotifyNow()
	{
		// Cancelling first avoids duplicates of entries that are already scheduled.
		CancelAllNotifications();

		for(int i=0;i<entries.Count;++i)
		{
			var entry = entries[i];
			if(current != null)
			{
				ScheduleLocalNotification(entry);
			}
		}
	}

	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			ScheduleNotifications();
		}
		else
		{
			CancelAllNotifications();
		}
	}

	private void ScheduleNotifications()
	{
		for(int i=0;i<entries.Count;++i)
		{
			var entry = entries[i];
			// Only entries that pass their implicit bool test are scheduled.
			if(entry)
			{
				ScheduleLocalNotification(entry);
			}
		}
	}

	private void ScheduleLocalNotification(LocalPushDesc localPushDesc)
	{
		// Invalid entries, such as those whose fire time is already past, are skipped.
		if(current != null && localPushDesc.IsValid)
		{
			current.ScheduleNotification(
				localPushDesc.FireTime(),
				localPushDesc.TitleLoc,
				localPushDesc.DescriptionLoc,
				string.Empty);
		}
	}
}

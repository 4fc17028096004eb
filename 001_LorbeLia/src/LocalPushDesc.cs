using System;
using UnityEngine;

/// <summary>
/// Description of a local notification
/// </summary>
[Serializable]
public abstract class LocalPushDesc : Desc
{ 
	public string TitleLoc       { get; set; }
	public string DescriptionLoc { get; set; }

	/// <summary>
	/// Push is valid if this is true
	/// </summary>
	public virtual bool IsValid
	{
		// A push whose fire time has already passed is not scheduled.
		get { return FireTime().IsFuture(); }
	}
	/// <summary>
	/// Return the date at which the notification is to be fired
	/// </summary>
	public abstract DateTime FireTime(); 

	public void Initialize()
	{
		OnLocalize();
	}

	/// <summary>
	/// Rebuilds both texts from the current localization; call again when the language changes.
	/// </summary>
	public void OnLocalize()
	{
		TitleLoc       = CreateTitleLoc();
		DescriptionLoc = CreateDescriptionLoc();
	}

	protected virtual string CreateTitleLoc()
	{
		return "GameName".Get();
	}

	protected virtual string CreateDescriptionLoc()
	{
		return ("Push." + Name + ".Description").Get();
	}

	/// <summary>
	/// Counts from midnight today, not from now. Days 1 with 09:30:00 gives tomorrow at 09:30; days
	/// 0 with a time already past gives a past date, which IsValid rejects.
	/// </summary>
	protected static DateTime ComputeFireTime(int days, TimeLimit timeOfDay)
	{
		DateTime today     = DateTime.Today;
		DateTime fireTime  = today.AddDays(days)
			.AddHours(timeOfDay.Hours)
				.AddMinutes(timeOfDay.Minutes)
					.AddSeconds(timeOfDay.Seconds);
	
		return fireTime;
	}
}

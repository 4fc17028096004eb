/*
 * Notification fired a set number of days from today, at a fixed time of day.
 */
using System;
using UnityEngine;

[Serializable]
public class GenericPushDesc : LocalPushDesc
{
	#region Membres

	[SerializeField] public int   delayInDays;
	[SerializeField]     TimeLimit  timeOfDay;

	#endregion

	#region API

	public override DateTime FireTime()
	{
		return ComputeFireTime(delayInDays, timeOfDay);
	}

	#endregion
}

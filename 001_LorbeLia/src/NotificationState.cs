/*
 * Pairs a GUI state name with a notification flag mask, both editable in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class NotificationState
{
	[SerializeField] private String stateName;
	[SerializeField, FlagMask] private NotificationFlag flag;

	public string StateName
	{
		get { return stateName; }
		set { stateName = value; }
	}

	public NotificationFlag Flag
	{
		get { return flag; }
		set { flag = value; }
	}
}

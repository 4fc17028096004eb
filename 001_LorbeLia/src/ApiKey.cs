/*
 * Serializable set of three key strings edited in the inspector; GetKey returns Premium when
 * GameProgress.IsPremium is true and Live otherwise, so GetKey never returns Development.
 */
using System;
using UnityEngine;

[Serializable]
public class ApiKey
{
	[SerializeField] private string live;
	[SerializeField] private string development;
	[SerializeField] private string premium;
	

	public string Development { get { return development; } set { development = value; } }
	public string Live { get { return live; } set { live = value; } }
	public string Premium { get { return premium; } set { premium = value; } }

	public string GetKey()
	{
		if (GameProgress.IsPremium)
			return Premium;
		else
			return Live;
	}
}

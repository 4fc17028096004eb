using System;
using UnityEngine;

/// <summary>
/// The last row of the leaderboard: a Facebook login while not connected, an invite once connected.
/// </summary>
[Serializable]
public class FacebookLoginOrInvite : ContentPanel
{
	[SerializeField] private GameObject login;
	[SerializeField] private GameObject invite;

	public void UpdateLayout()
	{
		UpdateLayout(Singleton<FacebookService>.Instance.CurrentState);
	}

	public void UpdateLayout(SocialServiceState state)
	{
		bool connected = state == SocialServiceState.Connected;
		NGUITools.SetActive(login, !connected);
		NGUITools.SetActive(invite, connected);
	}
}

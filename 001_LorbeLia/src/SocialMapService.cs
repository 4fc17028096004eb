/*
 * Places a pooled portrait for each user on the campaign map at the stage button for their last
 * single-player stage, and tracks which stage button is expanded. It waits for the campaign map
 * panel to exist before subscribing to UserService, because portrait placement needs that panel's
 * stage buttons and parent. Each update reuses one GameObject per User and moves its MapUser from
 * the old button to the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SocialMapService : ServiceSingleton<SocialMapService>
{
	[SerializeField]
	private GameObject userPrefab;
	
	[NonSerialized]
	private StageButton currentSelected;
	public StageButton CurrentSelected
	{
		get
		{
			return currentSelected;
		}
		// Setting the current button again toggles it off. The old button is contracted first; the
		// value is then cleared if it is the same button, otherwise it becomes current and
		// expands. For example, choosing A then A leaves null, while A then B contracts A and
		// expands B.
		set
		{
			if(currentSelected != null)
			{
				currentSelected.ContractUsers();
			}

			if(currentSelected == value)
			{
				currentSelected = null;
			}
			else
			{
				currentSelected = value;
				if(currentSelected != null)
				{
					currentSelected.ExpandUsers();
				}
			}
		}
	}
	
	/// <summary>
	/// Holds one pooled portrait per User, created on the first update and reused for later moves.
	/// Nothing here removes entries.
	/// </summary>
	private Dictionary<User, GameObject> userObjects = new Dictionary<User, GameObject>();

	protected override void InitializeService()
	{
		StartCoroutine(WaitForCampaignMap());
	}

	/// <summary>
	/// The AddUserUpdatedEvent and AddUsersUpdatedEvent calls may invoke the handlers at once, and
	/// those handlers use CampaignMapPanel.Instance, so subscribing waits until the panel exists.
	/// </summary>
	private IEnumerator WaitForCampaignMap()
	{
		while(!CampaignMapPanel.HasInstance())
		{
			yield return null;	
		}
		
		UserService.AddUserUpdatedEvent(OnUserUpdated);
		UserService.AddUsersUpdatedEvent(OnUsersUpdated);
	}

	private void OnUsersUpdated(List<User> users)
	{
		for(int i = 0; i < users.Count; i ++)
		{
			User user = users[i];
			OnUserUpdated(user);
		}
	}
	
	private void OnUserUpdated(User user)
	{
		UpdateUserPortrait(user);
	}
	
	private void UpdateUserPortrait(User user)
	{
		// A user without a MegaUser or stage name has no place on the map and is skipped.
		if(user == null || user.MegaUser == null || string.IsNullOrEmpty(user.MegaUser.LastSinglePlayerStageName))
		{
			return;
		}
		
		StageButton sb = CampaignMapPanel.Instance.FindStageButtonForUser(user);
		if(sb == null)
		{
			Log.WarnNullRef("Social.Map.GUI", "button (" + user.MegaUser.LastSinglePlayerStageName + ")", this);
		}
		else
		{
			if(!userObjects.ContainsKey(user))
			{
				GameObject go = PoolService.Get(userPrefab, CampaignMapPanel.Instance.UserParent);
				userObjects.Add(user, go);
			}
			
			GameObject userGo = userObjects[user];
			if(userGo == null)
			{
				Log.ErrorNullRef("Social.Map.GUI", "userObject", this);
			}
			else
			{
				MapUser mu = userGo.GetComponent<MapUser>();
				mu.User = user;
				// The MapUser leaves its previous button before joining the new one, so it is
				// never listed on two buttons.
				if(mu.StageButton != null)
				{
					StageButton oldSb = mu.StageButton;
					mu.StageButton = null;
					oldSb.RemoveUser(mu);
				}
				mu.StageButton = sb;
				sb.AddUser(mu);
			}
		}
	}
}

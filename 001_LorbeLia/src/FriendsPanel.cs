/*
 * Shows the player's friends as rows built from a prefab inside a grid, keeping each row's
 * UserListEntry in listEntries. Start subscribes to UserService's static events and builds the
 * first list from the current users. A full users update destroys every row and rebuilds the list,
 * while a single-user update refreshes one row or appends one. OnEnable asks the Facebook service
 * for fresh friends and starts a timed analytics event that OnDisable ends. The local player never
 * gets a row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject friendPrefab;
	[SerializeField]
	private UIGrid grid;
	[SerializeField]
	private UIScrollView draggablePanel;

	/// <summary>
	/// Only the rows this panel created; used to find a user's row and to destroy every row in
	/// Clear.
	/// </summary>
	private readonly List<UserListEntry> listEntries = new List<UserListEntry>();

	public void OnEnable()
	{
		Analytics.LogTimedEvent("ViewFriends");
		Singleton<FacebookService>.Instance.UpdateFriends();
	}

	public void OnDisable()
	{
		Analytics.LogEndTimedEvent("ViewFriends");
	}

	public void Start()
	{
		// Subscribed from Start to OnDestroy rather than on enable, so updates still reach the
		// list while it is hidden.
		UserService.UsersUpdated += OnUsersUpdated;
		UserService.UserUpdated += OnUserUpdated;
		UpdateLayout();
	}

	public void OnDestroy()
	{
		UserService.UsersUpdated -= OnUsersUpdated;
		UserService.UserUpdated -= OnUserUpdated;
	}

	private void OnUserUpdated(User user)
	{
		// A single user update refreshes its existing row, or adds a row if the user is new
		// and not the local player, without rebuilding the list.
		UserListEntry existingEntry = listEntries.Find(entry => entry.User == user);
		if (existingEntry != null)
		{
			existingEntry.UpdateLayout();
		}
		else if (!user.IsMe)
		{
			CreateUser(user);
		}
		grid.Reposition();
	}
	
	private void OnUsersUpdated(List<User> users)
	{
		// Clearing first keeps rows from being duplicated when the same users arrive again.
		Clear();
		UsersReceived(users);
		grid.Reposition();
	}

	private void UpdateLayout()
	{
		List<User> users = Singleton<UserService>.Instance.Users;
		OnUsersUpdated(users);
	}

	private void UsersReceived(List<User> users)
	{
		if (users == null)
		{
			// A null list throws here after Clear has already emptied the grid, leaving it blank.
			throw new NullReferenceException("users");
		}

		for (int i = 0; i < users.Count; i++)
		{
			User user = users[i];
			if (!user.IsMe)
			{
				CreateUser(user);
			}
		}
	}

	private void CreateUser(User user)
	{
		// Instantiates the prefab as a child of the grid, so Reposition lays it out with the
		// others.
		GameObject newObj = NGUITools.AddChild(grid.gameObject, friendPrefab);
		UserListEntry entry = newObj.GetComponent<UserListEntry>();
		entry.User = user;
		entry.UpdateLayout();
		listEntries.Add(entry);
	}

	private void Clear()
	{
		for (int i = 0; i < listEntries.Count; i++)
		{
			UserListEntry entry = listEntries[i];
			Destroy(entry.gameObject);
		}
		listEntries.Clear();
		grid.Reposition();
	}
}

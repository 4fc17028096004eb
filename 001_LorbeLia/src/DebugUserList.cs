/*
 * Keeps a grid of DebugUser rows in step with UserService. Start subscribes to the service's
 * static events and builds the grid from the current user list. A full-list update rebuilds every
 * row. A single-user update refreshes the matching row or appends a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class DebugUserList : MonoBehaviour
{
    [SerializeField]
    private StretchGridLayout grid;

    [SerializeField]
    private GameObject prefab;

    public void Start()
    {
        // The handlers are removed in OnDestroy, so the static events do not keep this object
        // referenced after it is destroyed.
        UserService.UsersUpdated += UserServiceOnUsersUpdated;
        UserService.UserUpdated += UserServiceOnUserUpdated;
        UserServiceOnUsersUpdated(Singleton<UserService>.Instance.Users);
    }

    public void OnDestroy()
    {
        UserService.UsersUpdated -= UserServiceOnUsersUpdated;
        UserService.UserUpdated -= UserServiceOnUserUpdated;
    }

    private void PlayerServerOnCampaignMapUpdatedEvent()
    {
        UserServiceOnUsersUpdated(Singleton<UserService>.Instance.Users);
    }

    /// <summary>
    /// Rows are matched by reference equality on User, and only the first match is updated. A user
    /// with no row gets a new one, and the grid is repositioned.
    /// </summary>
    private void UserServiceOnUserUpdated(User user)
    {
        bool found = false;
        foreach (GameObject item in grid.Items)
        {
            DebugUser debugUser = item.GetComponent<DebugUser>();
            if(debugUser.User == user)
            {
                debugUser.UpdateLayout(user);
                found = true;
                break;
            }
        }

        if (!found)
        {
            CreateUser(user);
            grid.Reposition();
        }
    }

    private void UserServiceOnUsersUpdated(List<User> users)
    {
        // Existing rows are destroyed first, so a rebuild never duplicates entries.
        grid.DestroyItems();
        for (int i = 0; i < users.Count; ++i)
        {
            User user = users[i];
            CreateUser(user);
        }
        grid.Reposition();
    }

    /// <summary>
    /// The row is filled before it is activated.
    /// </summary>
    private void CreateUser(User user)
    {
        DebugUser debugUser = grid.CreateItem<DebugUser>(prefab);
        debugUser.UpdateLayout(user);
        NGUITools.SetActive(debugUser.gameObject, true);
    }
}

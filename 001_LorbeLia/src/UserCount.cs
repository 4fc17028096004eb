using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the number of known users in the friends label and refreshes it whenever the user list
/// changes.
/// </summary>
public class UserCount : MonoBehaviour
{
    [SerializeField]
    private IntLabel friends;

    public void Start()
    {
        // The handler is added in Start and removed in OnDestroy, so this component stays subscribed
        // while it is disabled.
        UserService.UsersUpdated += Updated;
    }

    public void OnDestroy()
    {
        UserService.UsersUpdated -= Updated;
    }

    private void Updated(List<User> obj)
    {
        UpdateLayout();
    }

    public void OnEnable()
    {
        UpdateLayout();
    }

    public void UpdateLayout()
    {
        // Before the user list has loaded, the label keeps whatever value it had.
        if (Singleton<UserService>.HasInstance() && Singleton<UserService>.Instance.Users != null)
        {
            friends.Value = Singleton<UserService>.Instance.Users.Count;
        }
    }
}

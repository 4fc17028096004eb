using System;
using System.Collections.Generic;

/// <summary>
/// One platform's Facebook bridge, used by FacebookService.
/// </summary>
public interface IFacebook
{
	bool IsConnected { get; }

	bool CanInviteFriends { get; }

	/// <summary>
	/// Whether Graph calls go through the official SDK rather than straight to the Graph URL.
	/// </summary>
	bool UseOfficialPlugin { get; }

	void Initialize();

	void Login(Action onConnect = null, Action onConnectFailed = null);

	void Logout();

	void ShowDialog(string dialogType, Dictionary<string, object> options);

	bool PermissionContains(string sessionPermission);

	void ReauthorizeWithPublishPermissions(string[] permissions);
}

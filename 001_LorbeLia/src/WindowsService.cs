using LorbeLia;
using LorbeLia.Roaming;
using System;
using UnityEngine;

/// <summary>
/// User service for Windows service.
/// </summary>
public class WindowsService : SocialService<WindowsService, SocialUser>
{
	/// <summary>
	/// The connected.
	/// </summary>
	private bool isConnected;

	/// <summary>
	/// Signs in as soon as the service starts, with no callbacks.
	/// </summary>
	protected override void Begin()
	{
		Login (null, null);
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is connected.
	/// </summary>
	/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
	public override bool IsConnected
	{
		get{
			// Becomes true only in LoadMeFromWindows.
			return isConnected;
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether this instance has connected.
	/// </summary>
	/// <value><c>true</c> if this instance has connected; otherwise, <c>false</c>.</value>
	public override bool HasConnected
	{
		get
		{
			return Singleton<GameProgress>.Instance.WindowsConnected;
		}
		set
		{
			Singleton<GameProgress>.Instance.WindowsConnected = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance can invite friends.
	/// </summary>
	/// <value><c>true</c> if this instance can invite friends; otherwise, <c>false</c>.</value>
	public override bool CanInviteFriends
	{
		get
		{
			return false;
		}
	}
	
	protected override void Logout()
	{

	}
	
	public override string SocialNetworkName {
		get {
			return "Windows";
		}
	}
	
	protected override void Login(Action onConnected = null, Action onConnectFail = null)
	{
		RoamingSettings.GetWindowsUser((user, ex) =>
		{
			OnUserReceived(user, ex, onConnected);

			if((user == null || ex != null) && onConnectFail != null)
				onConnectFail();
		});
	}

	/// <summary>
	/// Raises the user received event, checks exception and checks for successs.
	/// </summary>
	/// <param name="user">User.</param>
	/// <param name="exception">Exception.</param>
	private void OnUserReceived(WindowsUser user, Exception exception, Action onConnected)
	{
		// A user that comes with an exception still counts as a failure.
		if(user != null && exception == null)
		{
			OnUserReceivedSuccessfully(user, onConnected);
		}
		else
		{
			// On failure no state change is fired and onConnected is not called from here.
			base.LogError("Windows", ErrorCode.WindowsLoginFailed, "Could not load user: " + (exception != null ? exception.Message : "Unknown error"), this);
		}
	}
	
	/// <summary>
	/// Ons the user received log event.
	/// </summary>
	/// <param name="user">User.</param>
	private void OnUserReceivedSuccessfully(WindowsUser user, Action onConnected)
	{
		HasConnected = true;
		LoadMeFromWindows(user);

		FireStateChanged(SocialServiceState.Connected);

		if(onConnected != null) onConnected();
	}

	/// <summary>
	/// Loads the Windows user to Me.
	/// </summary>
	/// <param name="user">User.</param>
	private void LoadMeFromWindows(WindowsUser user)
	{
		if (!string.IsNullOrEmpty (user.FirstName))
		{
			Singleton<GameProgress>.Instance.WindowsId = user.FirstName;
		}
		
		if (!string.IsNullOrEmpty (user.DisplayName))
		{
			Singleton<GameProgress>.Instance.WindowsName = user.DisplayName;
		}

		// Set before FireMeUpdated so listeners already see the service as connected.
		isConnected = true;

		Me = SocialUser.Create(user);

		FireMeUpdated(Me);

		//Byte array length is larger than zero, so let's attempt to load th texture
		if(user.AccountPicture != null && user.AccountPicture.Length > 0)
		{
			// The 40x40 size is only the starting size; LoadImage resizes the texture to match the
			// decoded image.
			Texture2D pic = new Texture2D(40, 40);
			if(pic.LoadImage(user.AccountPicture))
			{
				Me.Picture = pic;
				
				// A second update is needed because the first one went out before the picture was
				// attached.
				FireMeUpdated(Me);
			}
			else
			{
				// Me stays without a picture.
				Log.Warn("Windows", "Failed loading texture from byte stream");
			}
		}
	}
}

/*
 * Registers a Facebook-backed invite plugin with the GetSocial SDK, authenticates the game and
 * attaches invite listeners that only log. When the SDK asks the plugin to invite friends, it
 * first connects to Facebook if needed, then stores the caller's success, cancel and failure
 * callbacks on this service singleton and opens Facebook's invite dialog. Code that learns the
 * dialog's outcome calls one of the Report methods, which runs the matching stored callback and
 * clears it. The other two callbacks stay stored until the next dialog overwrites them.
 */
using System;
using System.Collections.Generic;
using GetSocialSDK;
using UnityEngine;

public class GetSocialService : ServiceSingleton<GetSocialService> {
	private const string GetSocialApiKey = "YOUR_GETSOCIAL_API_KEY";

	private GetSocialSDK.GetSocial getSocial;

	/// <summary>
	/// Only the nested plugin's ShowInviteFriendsDialog assigns these, and each Report method
	/// invokes one of them.
	/// </summary>
	private Action<string, List<string>> onInviteFriendsSuccess;
	private Action onInviteFriendsCancel;
	private Action<Exception> onInviteFriendsFailure;

	class FacebookInvitePlugin : IInvitePlugin {
		public bool IsAvailableForDevice() {
			return Singleton<FacebookService>.Instance.IsAvailable;
		}

		public void InviteFriends(string subject, string text, byte[] image, Action<string, List<string>> onSuccess, Action onCancel, Action<Exception> onFailure) {
			if (Singleton<FacebookService>.Instance.IsConnected) {
				ShowInviteFriendsDialog(onSuccess, onCancel, onFailure);
			} else {
				// Reward availability is read before Connect, so OnConnectDone decides on the
				// reward from the state before connecting. If Connect fails, the popup service is
				// shown instead and none of the three callbacks run.
				var isRewardAvailable = Singleton<FacebookService>.Instance.IsConnectRewardAvailable();
				Singleton<FacebookService>.Instance.Connect(() => {
					OnConnectDone(isRewardAvailable, onSuccess, onCancel, onFailure);
				}, Singleton<PopupService>.Instance.ShowConnectFailed);
			}
		}

		private void OnConnectDone(bool isRewardAvailable, Action<string, List<string>> onSuccess, Action onCancel, Action<Exception> onFailure) {
			if (isRewardAvailable) {
				Debug.Log("=== FB Connect done, receiving reward");
				Singleton<FacebookService>.Instance.ReceiveConnectReward();
			}
			// If inviting is not possible after connecting, no dialog opens and the caller's
			// callbacks are never invoked.
			if (Singleton<FacebookService>.Instance.CanInviteFriends) {
				Debug.Log("=== FB Connect done, showing invite friends");
				ShowInviteFriendsDialog(onSuccess, onCancel, onFailure);
			}
		}

		private void ShowInviteFriendsDialog(Action<string, List<string>> onSuccess, Action onCancel, Action<Exception> onFailure) {
			// This replaces any callbacks left from an earlier dialog whose result was never
			// reported.
			Singleton<GetSocialService>.Instance.onInviteFriendsSuccess = onSuccess;
			Singleton<GetSocialService>.Instance.onInviteFriendsCancel = onCancel;
			Singleton<GetSocialService>.Instance.onInviteFriendsFailure = onFailure;
			Singleton<FacebookService>.Instance.ShowInviteFriendsDialog();
		}
	}

	protected override void InitializeService() {
		Debug.Log("GetSocialService InitializeService");
		SetupGetSocial();
	}

	public void ReportInviteFriendsSuccess(string requestId, List<string> sentTo) {
		if (onInviteFriendsSuccess != null) {
			onInviteFriendsSuccess(requestId, sentTo);
			// The callback is cleared after it runs, so a second report of the same outcome does
			// nothing.
			onInviteFriendsSuccess = null;
		}
	}

	public void ReportInviteFriendsCancel() {
		if (onInviteFriendsCancel != null) {
			onInviteFriendsCancel();
			onInviteFriendsCancel = null;
		}
	}

	public void ReportInviteFriendsFailure() {
		if (onInviteFriendsFailure != null) {
			onInviteFriendsFailure(new Exception("Failed to invite friends trough Facebook"));
			onInviteFriendsFailure = null;
		}
	}

	private void SetupGetSocial() {
		Debug.Log("GetSocial Service Setup");

		getSocial = GetSocial.Instance;

		// The plugin is registered under "facebook" before authentication starts, and
		// authentication results are only logged.
		getSocial.RegisterPlugin ("facebook", new FacebookInvitePlugin());

		getSocial.AuthenticateGame(GetSocialApiKey,
			() => {
				Debug.Log("=== Game Authenticated with GetSocial");
			},
			() => {
				Debug.LogError("=== GetSocial Authentication Failed!");
			});

		getSocial.SetOnInviteFriendsListener(
			() => { Debug.Log(String.Format("=== On Invite Friends Intent")); },
			(numberOfInvites) => { Debug.Log(String.Format("=== Invited {0} friends", numberOfInvites)); }
		);
	}
}

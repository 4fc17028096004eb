// Stand-in for the GetSocial SDK: the game is not authenticated until a test allows it; invites reach the registered plugin only through the test hook.
using System;
using System.Collections.Generic;

namespace GetSocialSDK
{
	public class GetSocial
	{
		private static GetSocial instance;
		private static bool authenticationAllowed;

		private readonly Dictionary<string, IInvitePlugin> plugins = new Dictionary<string, IInvitePlugin>();
		private Action onInviteFriendsIntent;
		private Action<int> onFriendsInvited;

		public static GetSocial Instance
		{
			get { return instance ?? (instance = new GetSocial()); }
		}

		public bool IsAuthenticated { get; private set; }

		/// <summary>Test hook: the next authentication succeeds.</summary>
		public static void AllowAuthenticationForTest()
		{
			authenticationAllowed = true;
		}

		public void RegisterPlugin(string providerName, IInvitePlugin plugin)
		{
			plugins[providerName] = plugin;
		}

		public void AuthenticateGame(string key, Action onSuccess, Action onFailure)
		{
			IsAuthenticated = authenticationAllowed;
			var callback = IsAuthenticated ? onSuccess : onFailure;
			if (callback != null) callback();
		}

		public void SetOnInviteFriendsListener(Action onInviteFriendsIntent, Action<int> onFriendsInvited)
		{
			this.onInviteFriendsIntent = onInviteFriendsIntent;
			this.onFriendsInvited = onFriendsInvited;
		}

		/// <summary>
		/// Test hook: the player picks this provider in the SDK's invite view. Returns false when the
		/// game is not authenticated or the provider's plugin is missing or unavailable.
		/// </summary>
		public bool InviteFriendsForTest(string providerName, string subject, string text)
		{
			IInvitePlugin plugin;
			if (!IsAuthenticated || !plugins.TryGetValue(providerName, out plugin) || !plugin.IsAvailableForDevice()) return false;
			if (onInviteFriendsIntent != null) onInviteFriendsIntent();
			plugin.InviteFriends(subject, text, null,
				(requestId, invited) => { if (onFriendsInvited != null) onFriendsInvited(invited == null ? 0 : invited.Count); },
				() => { },
				exception => { });
			return true;
		}
	}
}

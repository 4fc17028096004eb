// Stand-in for the GetSocial SDK: the game is not authenticated, so no invite goes out.
using System;

namespace GetSocialSDK
{
	public class GetSocial
	{
		private static GetSocial instance;

		public static GetSocial Instance
		{
			get { return instance ?? (instance = new GetSocial()); }
		}

		public void RegisterPlugin(string providerName, IInvitePlugin plugin)
		{
		}

		public void AuthenticateGame(string key, Action onSuccess, Action onFailure)
		{
			if (onFailure != null) onFailure();
		}

		public void SetOnInviteFriendsListener(Action onInviteFriendsIntent, Action<int> onFriendsInvited)
		{
		}
	}
}

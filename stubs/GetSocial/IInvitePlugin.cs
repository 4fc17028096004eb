// Stand-in for the GetSocial SDK's invite channel interface, which the game implements.
using System;
using System.Collections.Generic;

namespace GetSocialSDK
{
	public interface IInvitePlugin
	{
		bool IsAvailableForDevice();

		void InviteFriends(string subject, string text, byte[] image, Action<string, List<string>> onSuccess, Action onCancel, Action<Exception> onFailure);
	}
}

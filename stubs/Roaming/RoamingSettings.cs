// Stand-in for the game's Windows roaming-settings wrapper (native code): no Windows user is signed in unless a test signs one in.
using System;

namespace LorbeLia.Roaming
{
	public static class RoamingSettings
	{
		private static WindowsUser signedInUser;

		/// <summary>Test hook: this Windows user is signed in.</summary>
		public static void SignInForTest(WindowsUser user)
		{
			signedInUser = user;
		}

		public static void GetWindowsUser(Action<WindowsUser, Exception> callback)
		{
			if (callback == null) return;
			if (signedInUser == null) callback(null, new InvalidOperationException("No Windows user is signed in."));
			else callback(signedInUser, null);
		}
	}
}

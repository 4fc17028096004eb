// Stand-in for the game's Windows roaming-settings wrapper (native code): no Windows user is signed in.
using System;

namespace LorbeLia.Roaming
{
	public static class RoamingSettings
	{
		public static void GetWindowsUser(Action<WindowsUser, Exception> callback)
		{
			if (callback != null) callback(null, new InvalidOperationException("No Windows user is signed in."));
		}
	}
}

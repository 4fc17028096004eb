// Stand-in for the game's HockeyApp crash-report wrapper (native code): no crash report is stored on this machine.
using System;

namespace LorbeLia.HockeyApp
{
	public static class HockeyApp
	{
		public static bool IsCrashesAvailable
		{
			get { return false; }
		}

		public static void SendCrashes(Action onDone)
		{
			if (onDone != null) onDone();
		}
	}
}

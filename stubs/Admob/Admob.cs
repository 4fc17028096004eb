// Stand-in for the game's AdMob plugin wrapper (native code): no ad is loaded, so none is shown.
using System;

namespace LorbeLia.Admob
{
	public static class Admob
	{
		public static event Action<string> ReceivedAd;
		public static event Action<string, AdErrorCode> FailedToReceiveAd;
		public static event Action<string> ShowOverlay;
		public static event Action<string> DismissingAd;
		public static event Action<string> LeavingApplication;

		public static void LoadVideo(string unitId, bool isTestDevice)
		{
			Load(unitId);
		}

		public static void LoadInterstitial(string unitId, bool isTestDevice)
		{
			Load(unitId);
		}

		public static void ShowVideo()
		{
		}

		public static void ShowInterstitial()
		{
		}

		private static void Load(string unitId)
		{
			if (FailedToReceiveAd != null) FailedToReceiveAd(unitId, AdErrorCode.NoFill);
		}
	}
}

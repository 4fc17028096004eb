// Stand-in for the game's AdMob plugin wrapper (native code): no ad is loaded unless a test supplies one for its unit id.
using System;
using System.Collections.Generic;

namespace LorbeLia.Admob
{
	public static class Admob
	{
		private static readonly HashSet<string> suppliedUnits = new HashSet<string>();
		private static string loadedVideo;
		private static string loadedInterstitial;

		public static event Action<string> ReceivedAd;
		public static event Action<string, AdErrorCode> FailedToReceiveAd;
		public static event Action<string> ShowOverlay;
		public static event Action<string> DismissingAd;
		public static event Action<string> LeavingApplication;

		/// <summary>Test hook: the network has an ad for this unit id, delivered at its next load.</summary>
		public static void SupplyAdForTest(string unitId)
		{
			suppliedUnits.Add(unitId);
		}

		public static void LoadVideo(string unitId, bool isTestDevice)
		{
			loadedVideo = Load(unitId) ? unitId : null;
		}

		public static void LoadInterstitial(string unitId, bool isTestDevice)
		{
			loadedInterstitial = Load(unitId) ? unitId : null;
		}

		public static void ShowVideo()
		{
			Show(ref loadedVideo);
		}

		public static void ShowInterstitial()
		{
			Show(ref loadedInterstitial);
		}

		private static bool Load(string unitId)
		{
			if (unitId == null || !suppliedUnits.Remove(unitId))
			{
				if (FailedToReceiveAd != null) FailedToReceiveAd(unitId, AdErrorCode.NoFill);
				return false;
			}
			if (ReceivedAd != null) ReceivedAd(unitId);
			return true;
		}

		/// <summary>The player sees the loaded ad and closes it; an ad is shown once.</summary>
		private static void Show(ref string loadedUnit)
		{
			string unitId = loadedUnit;
			if (unitId == null) return;
			loadedUnit = null;
			if (ShowOverlay != null) ShowOverlay(unitId);
			if (DismissingAd != null) DismissingAd(unitId);
		}
	}
}

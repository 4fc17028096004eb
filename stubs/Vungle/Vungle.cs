// Stand-in for the Vungle SDK: no video ad is available unless a test supplies one; playing it only raises the SDK's events.
using System;

public static class Vungle
{
	private static bool hasAd;
	private static double adWatched;
	private static double adLength;

	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static bool IsInitialized { get; private set; }

	/// <summary>Test hook: a video ad of the given length is cached; the player watches the given seconds of it.</summary>
	public static void SupplyAdForTest(double watchedSeconds, double lengthSeconds)
	{
		hasAd = true;
		adWatched = watchedSeconds;
		adLength = lengthSeconds;
		if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
	}

	/// <summary>This machine is neither Android nor iOS.</summary>
	public static void init(string androidAppId, string iosAppId)
	{
		IsInitialized = true;
	}

	public static bool isAdvertAvailable()
	{
		return IsInitialized && hasAd;
	}

	/// <summary>Does nothing without an available ad.</summary>
	public static void playAd(bool incentivized, string user)
	{
		if (!isAdvertAvailable()) return;
		hasAd = false;
		if (onAdStartedEvent != null) onAdStartedEvent();
		if (onAdViewedEvent != null) onAdViewedEvent(adWatched, adLength);
		if (onAdEndedEvent != null) onAdEndedEvent();
	}
}

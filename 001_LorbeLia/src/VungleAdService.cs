using System;
using System.Timers;
using TrollsModel;
using static TrollsSerializer;
using UnityEngine;

/// <summary>
/// Ad service that uses the Vungle SDK.
/// </summary>
public class VungleAdService : IAd
{
	private const string iOS_AppId = "YOUR_IOS_APP_ID";
    private const string Android_AppId = "YOUR_ANDROID_APP_ID";

    public string Identifier
    {
        get { return "Ads.Vungle"; }
    }

    public ConfigurationData.AdNetwork AdNetwork
    {
        get { return ConfigurationData.AdNetwork.Vungle; }
    }

    public bool IsSupported
    {
        get { return true; }
    }

    /// <summary>
    /// Determines wether the boolean value was given to
    /// Vungle.playAd for the previous shown video.
    /// </summary>
    public bool LastViewWasIncentivized { get; private set; }

    /// <summary>
    /// Returns wether the ad network has non-incentivized video ads.
    /// </summary>
    public bool HasNonIncentivizedVideoAds
    {
        get { return true; }
    }

    /// <summary>
    /// Returns wether the ad network has interstitial capability.
    /// </summary>
    public bool HasInterstitialCapability
    {
        get { return false; }
    }

    /// <summary>
    /// Returns wether the ad network has video ad capability.
    /// </summary>
    public bool HasVideoAdsCapability
    {
        get { return true; }
    }

    /// <summary>
    /// Returns wether the ad network has offerwall capability.
    /// </summary>
    public bool HasOfferwallCapability
    {
        get { return false; }
    }

    /// <summary>
    /// Returns wether the interstitial ad is available.
    /// </summary>
    public bool IsInterstitialAvailable
    {
        get { return false; }
    }

    /// <summary>
    /// Returns wether the video ad is available.
    /// </summary>
    public bool IsVideoAdsAvailable
    {
        // This asks the SDK live on every read, so the result can change between checks.
        get { return Vungle.isAdvertAvailable(); }
    }

    /// <summary>
    /// Returns wether the offerwall is available.
    /// </summary>
    public bool IsOfferwallAvailable
    {
        get { return false; }
    }

    /// <summary>
    /// Returns wether the service is initialized.
    /// </summary>
    public bool IsInitialized { get; private set; }

    /// <summary>
    /// Determines wether this ad service uses a manager component.
    /// </summary>
	public bool HasManagerComponent
    {
        get { return false; }
    }

    /// <summary>
    /// The type of the component, attach it to the UnityManager
    /// to get ads to work.
    /// Type is String.Empty if the service doesn't need a manager.
    /// </summary>
    public string ManagerComponentName
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Initialize the ad service.
    /// </summary>
    public void Initialize()
    {
		// Both ids are passed and the SDK picks the one for the running platform. The events are
		// subscribed only after init, and IsInitialized becomes true last.
		Vungle.init(Android_AppId, iOS_AppId);

        Vungle.onAdStartedEvent += OnAdStartedEvent;
        Vungle.onAdEndedEvent += OnAdEndedEvent;
        Vungle.onCachedAdAvailableEvent += OnCachedAdAvailableEvent;
        Vungle.onAdViewedEvent += OnAdViewedEvent;

        IsInitialized = true;
    }

    /// <summary>
    /// Shows an interstitial ad.
    /// </summary>
    /// <param name="locationId">
    /// The ad location id.
    /// </param>
    public void ShowInterstitialAd(string locationId)
    {
    }

    /// <summary>
    /// Shows a video ad that may provide a reward.
    /// </summary>
    /// <param name="isIncentivized">
    /// Whether the video provides a reward.
    /// </param>
    public void ShowVideoAd(bool isIncentivized)
    {
        // Music is toggled before playback starts. This file never toggles it back, so restoring
        // it is left to AdService.
        Singleton<AdService>.Instance.ToggleMusic(true);

        LastViewWasIncentivized = isIncentivized;

        // Stored before playAd so that OnAdViewedEvent knows whether this view can grant gold.
        Vungle.playAd(LastViewWasIncentivized, Singleton<BrimedorUserService>.Instance.MyId);
    }

    /// <summary>
    /// Shows the offerwall.
    /// </summary>
    public void ShowOfferwall()
    {
    }

    /// <summary>
    /// Requests a gold reward.
    /// </summary>
    public void RequestGoldReward()
    {
    }

    /// <summary>
    /// Gives the user the amount of gold straight away.
    /// </summary>
    /// <param name="amount">
    /// The amount of gold.
    /// </param>
    public void GiveGoldReward(int amount)
    {
        // Gold is only granted when an AdService exists. Otherwise the reward is dropped without
        // any error.
        if (Singleton<AdService>.HasInstance())
        {
            Singleton<AdService>.Instance.GoldReceived(string.Empty, amount);
        }
    }

    public void _OnApplicationPause(bool isPaused)
    {
    }

    public void _OnDestroy()
    {
    }

    /// <summary>
    /// Ad Started callback
    /// </summary>
    public void OnAdStartedEvent()
    {
    }

    /// <summary>
    /// Ad Ended! callback event
    /// </summary>
    public void OnAdEndedEvent()
    {
        Singleton<AdService>.Instance.FireVideoFinished();
    }

    /// <summary>
    /// Ad Cached Callback
    /// </summary>
    public void OnCachedAdAvailableEvent()
    {
    }

    /// <summary>
    /// Callback as the video plays
    /// </summary>
    private void OnAdViewedEvent(double watched, double length)
    {
        // This is the share of the video watched: 24 of 30 seconds gives 0.8, which meets the
        // threshold. If length is zero, the double division gives NaN or infinity and no exception
        // is thrown.
        double watchedPercentage = watched / length;
        
        // note: full video view is considered >= 80%
        if (System.Convert.ToSingle(watchedPercentage) >= 0.8f && LastViewWasIncentivized)
        {
            int giveGold = Singleton<AdService>.Instance.IncentiveGoldAmount;
            GiveGoldReward(giveGold);
        }

        // FireVideoFinished runs on every view, rewarded or not. OnAdEndedEvent fires it too, so
        // listeners may receive it twice for one ad.
        Singleton<AdService>.Instance.FireVideoFinished();
    }
}

/*
 * Adapts an Admob plugin to the IAd interface. It handles one video ad and one interstitial ad,
 * each under its own unit ID, and tracks whether each is loaded. Initialize subscribes the
 * callback handlers and starts both loads. OnReceivedAd marks the matching ad available, and the
 * failure and dismiss handlers clear that flag and report a finish event to the AdService
 * singleton. Show requests display a loaded ad, or report it finished at once when none is ready.
 * A dismissed ad is reloaded, and a dismissed incentivized video grants gold.
 */
using LorbeLia.Admob;
using TrollsModel;
using static TrollsModel.ConfigurationData;
using UnityEngine;

public class AdMobService : IAd
{

  private static string ImageUnitId = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
  private static string VideoUnitId = "YOUR_ADMOB_VIDEO_UNIT_ID";

  public AdMobService()
  {
  }

  public string Identifier { get { return "Ads.AdMob"; } }

  public TrollsModel.ConfigurationData.AdNetwork AdNetwork { get { return TrollsModel.ConfigurationData.AdNetwork.AdMob; } }

  public bool IsSupported { get { return false; } }
  public bool LastViewWasIncentivized { get; private set; }
  public bool HasNonIncentivizedVideoAds { get { return false; } }
  /// <summary>
  /// Capability means only that a unit ID is set, not that an ad is loaded; IsInterstitialAvailable
  /// tracks loading.
  /// </summary>
  public bool HasInterstitialCapability { get { return (ImageUnitId != null); } }
  public bool HasVideoAdsCapability { get { return (VideoUnitId != null); } }
  public bool HasOfferwallCapability { get { return false; } }
  public bool IsInterstitialAvailable { get; private set; }
  public bool IsVideoAdsAvailable { get; private set; }
  public bool IsOfferwallAvailable { get { return false; } }
  public bool IsInitialized { get; private set; }
  public bool HasManagerComponent { get { return false; } }
  public string ManagerComponentName { get { return string.Empty; } }

  public void Initialize()
  {
    var isTestDeviceType = true;

    isTestDeviceType = false;

    // Subscribe to callbacks
    Admob.ReceivedAd -= OnReceivedAd;
    // Each handler is removed before it is added, so calling Initialize again does not attach it
    // twice and double the rewards and finish events.
    Admob.ReceivedAd += OnReceivedAd;
    Admob.FailedToReceiveAd -= OnFailedToReceiveAd;
    Admob.FailedToReceiveAd += OnFailedToReceiveAd;
    Admob.DismissingAd -= OnDismissingAd;
    Admob.DismissingAd += OnDismissingAd;
    Admob.LeavingApplication -= OnLeavingApplication;
    Admob.LeavingApplication += OnLeavingApplication;
    Admob.ShowOverlay -= OnShowOverlay;
    Admob.ShowOverlay += OnShowOverlay;

    Admob.LoadVideo(VideoUnitId, isTestDeviceType);
    Admob.LoadInterstitial(ImageUnitId, isTestDeviceType);

    IsInitialized = true;
  }

  public void ShowInterstitialAd(string locationId)
  {
    if(IsInterstitialAvailable) {
      Admob.ShowInterstitial();
    }
    else {
      // With nothing loaded, the finish event fires immediately, so the caller carries on as if
      // the ad had closed.
      Singleton<AdService>.Instance.FireInterstitialFinished();
    }
  }

  public void ShowVideoAd(bool isIncentivized)
  {
    // Stored before showing because the reward is decided later, in OnDismissingAd, when the video
    // closes.
    LastViewWasIncentivized = isIncentivized;    

    if(IsVideoAdsAvailable) {
      Admob.ShowVideo();
    }
    else {
      Singleton<AdService>.Instance.FireVideoFinished();
    }
  }

  public void ShowOfferwall()
  {
  }

  public void RequestGoldReward()
  {
  }

  // Gives the reward without server intervention
  public void GiveGoldReward(int amount)
  {
    // Without an AdService instance, the reward is skipped.
    if(Singleton<AdService>.HasInstance()) {
      Singleton<AdService>.Instance.GoldReceived(string.Empty, amount);
    }
  }

  public void _OnApplicationPause(bool isPaused)
  {
  }

  public void _OnDestroy()
  {
  }

  private void OnShowOverlay(string id) 
  {
  }

  private void OnLeavingApplication(string id) 
  {
  }

  private void OnDismissingAd(string id)
  {
    // The callback's ID selects which ad closed. The flag is cleared and a new load starts before
    // the finish event, so listeners see the ad as unavailable.
    if(id == VideoUnitId) {
      if(LastViewWasIncentivized) {
        GiveGoldReward(Singleton<AdService>.Instance.IncentiveGoldAmount);
      }
      IsVideoAdsAvailable = false;
      Admob.LoadVideo(VideoUnitId, false);
      Singleton<AdService>.Instance.FireVideoFinished();
    }
    else if(id == ImageUnitId) {
      IsInterstitialAvailable = false;
      Admob.LoadInterstitial(ImageUnitId, false);
      Singleton<AdService>.Instance.FireInterstitialFinished(); 
    }
    else {
      Log.Error("Ads", ErrorCode.AdFrameworkError, "AdMobService. OnDismissingAd. Invalid ID: " + id, null);
    }
  }

  private void OnFailedToReceiveAd(string id, AdErrorCode adErrorCode)
  {
    // No reload is started here, unlike on dismissal.
    if(id == VideoUnitId) {
      IsVideoAdsAvailable = false;
      Singleton<AdService>.Instance.FireVideoFinished();
    }
    else if(id == ImageUnitId) {
      IsInterstitialAvailable = false;
      Singleton<AdService>.Instance.FireInterstitialFinished();
    }
    else {
      Log.Error("Ads", ErrorCode.AdFrameworkError, "AdMobService. OnFailedToReceiveAd. Invalid ID. adErrorCode: " + adErrorCode, null);
    }
  }

  private void OnReceivedAd(string id)
  {
    if(id == VideoUnitId) {
      // This is the only place the flags become true, which lets the Show methods display an ad
      // instead of skipping it.
      IsVideoAdsAvailable = true;
    }
    else if(id == ImageUnitId) {
      IsInterstitialAvailable = true;
    }
    else {
      Log.Error("Ads", ErrorCode.AdFrameworkError, "AdMobService. OnReceivedAd. Invalid ID: " + id, null);
    }
  }
}

// Stand-in base of the ad networks whose SDK is not here (Chartboost, SponsorPay, SuperSonic):
// such a network is not supported on this platform, has no ad to show and grants nothing.
using TrollsModel;

public abstract class UnsupportedAdService : IAd
{
  public abstract ConfigurationData.AdNetwork AdNetwork { get; }

  public bool IsSupported { get { return false; } }
  public bool IsInitialized { get; private set; }
  public bool HasNonIncentivizedVideoAds { get { return false; } }
  public bool HasInterstitialCapability { get { return false; } }
  public bool HasVideoAdsCapability { get { return false; } }
  public bool IsInterstitialAvailable { get { return false; } }
  public bool IsVideoAdsAvailable { get { return false; } }
  public bool HasManagerComponent { get { return false; } }
  public string ManagerComponentName { get { return string.Empty; } }

  public void Initialize()
  {
    IsInitialized = true;
  }

  public void ShowInterstitialAd(string locationId)
  {
    // No ad: the caller waiting for the interstitial carries on.
    Singleton<AdService>.Instance.FireInterstitialFinished();
  }

  public void ShowVideoAd(bool isIncentivized)
  {
    Singleton<AdService>.Instance.FireVideoFinished();
  }

  public void ShowOfferwall()
  {
    Singleton<AdService>.Instance.FireOfferWallFinished();
  }

  public void RequestGoldReward()
  {
  }

  public void _OnApplicationPause(bool isPaused)
  {
  }

  public void _OnDestroy()
  {
  }
}

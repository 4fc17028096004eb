using TrollsModel;
using UnityEngine;

/// <summary>
/// Ad network of the editor: shows the game's own fake video, interstitial and offerwall screens
/// (VideoAd, InterstitialAd, OfferWall) when the scene holds them. Only supported in the editor.
/// </summary>
public class EditorAdService : IAd
{
  public ConfigurationData.AdNetwork AdNetwork { get { return ConfigurationData.AdNetwork.UnityEditor; } }

  public bool IsSupported { get { return Application.isEditor; } }
  public bool IsInitialized { get; private set; }
  public bool HasNonIncentivizedVideoAds { get { return true; } }
  public bool HasInterstitialCapability { get { return true; } }
  public bool HasVideoAdsCapability { get { return true; } }
  public bool IsInterstitialAvailable { get { return Singleton<InterstitialAd>.HasInstance(); } }
  public bool IsVideoAdsAvailable { get { return Singleton<VideoAd>.HasInstance(); } }
  public bool HasManagerComponent { get { return false; } }
  public string ManagerComponentName { get { return string.Empty; } }

  public void Initialize()
  {
    IsInitialized = true;
  }

  public void ShowInterstitialAd(string locationId)
  {
    if (IsInterstitialAvailable)
    {
      Singleton<InterstitialAd>.Instance.Show(locationId);
    }
    else
    {
      Singleton<AdService>.Instance.FireInterstitialFinished();
    }
  }

  public void ShowVideoAd(bool isIncentivized)
  {
    // VideoAd grants the incentive gold itself when its countdown runs out.
    if (IsVideoAdsAvailable)
    {
      Singleton<VideoAd>.Instance.Show(isIncentivized);
    }
    else
    {
      Singleton<AdService>.Instance.FireVideoFinished();
    }
  }

  public void ShowOfferwall()
  {
    if (Singleton<OfferWall>.HasInstance())
    {
      Singleton<OfferWall>.Instance.Show();
    }
    else
    {
      Singleton<AdService>.Instance.FireOfferWallFinished();
    }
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

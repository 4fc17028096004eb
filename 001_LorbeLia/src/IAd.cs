/// <summary>
/// One ad network, as AdService configures, shows and notifies it.
/// </summary>
public interface IAd
{
    TrollsModel.ConfigurationData.AdNetwork AdNetwork { get; }
    bool IsSupported { get; }
    bool IsInitialized { get; }

    /// <summary>
    /// The Has flags tell what the network offers at all; the Available flags tell whether an ad
    /// can be shown right now.
    /// </summary>
    bool HasNonIncentivizedVideoAds { get; }
    bool HasInterstitialCapability { get; }
    bool HasVideoAdsCapability { get; }
    bool IsInterstitialAvailable { get; }
    bool IsVideoAdsAvailable { get; }

    bool HasManagerComponent { get; }
    string ManagerComponentName { get; }

    void Initialize();
    void ShowInterstitialAd(string locationId);
    void ShowVideoAd(bool isIncentivized);
    void ShowOfferwall();
    void RequestGoldReward();
    /// <summary>
    /// Pause and destroy as Unity reports them to the host, passed on to the network.
    /// </summary>
    void _OnApplicationPause(bool isPaused);
    void _OnDestroy();
}

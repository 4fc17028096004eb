/*
 * Builds the set of usable ad networks from a server-supplied or built-in configuration, then
 * sends requests for video ads, interstitials and offerwalls to the first suitable network and
 * passes completion back to callers. InitializeService fetches the configuration.
 * GetAdNetworksForPlatform matches each configured network against the built-in list, records the
 * priority lists and collects distinct networks in AvailableNetworks. If ads end up enabled, it
 * creates manager objects, initializes every network and waits for the player id. Each show method
 * stores one pending callback per ad kind in a static field, which the matching Fire...Finished
 * method invokes once and then clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls what ad networks are created and initializes the ad networks that are available
/// </summary>
public class AdService: ServiceSingleton<AdService>
{
    /// <summary>
    /// Raised once by WaitForPlayerId, after the user service exists and reports a non-empty id.
    /// </summary>
    public event Action<string> PlayerIdReceived;

    /// <summary>
    /// Static and raised on every set of IsAdsEnabled, even when the value does not change;
    /// ListenForAdsEnabled subscribes to it without needing an instance.
    /// </summary>
    public static event Action<bool> AdsEnabled;
    /// <summary>
    /// Raised by GoldReceived only for a positive amount; the purchase sound plays only when this
    /// has a subscriber.
    /// </summary>
    public static event Action<int> GoldAwarded;

    private const string GoldBoughtSound = "sfx_gui_gold_buy";

    /// <summary>
    /// Filled with the user service's MyId by QueryGoldServer; the server's integer reply goes to
    /// GoldReceived.
    /// </summary>
    private const string ClaimGoldRewardFormat = "ClaimGoldReward?playerId={0}";

    /// <summary>
    /// Dictates if ads are enabled.
    /// </summary>
    public bool IsAdsEnabled
    {
        get
        {
            // Premium status and the network count are rechecked on every read, so becoming
            // premium later turns ads off even though the stored flag is still true.
            return isAdsEnabled && !GameProgress.IsPremium && AvailableNetworks != null && AvailableNetworks.Count > 0;
        }
        private set
        {         
            // The stored value already folds in the premium and network checks as they stood at
            // the moment of the set.
            isAdsEnabled = value && !GameProgress.IsPremium && AvailableNetworks != null && AvailableNetworks.Count > 0;
            if (null != AdsEnabled)
            {
                AdsEnabled(isAdsEnabled);
            }
        }
    }
    /// <summary>
    /// Read directly by ListenForAdsEnabled, which therefore sees the value from the last set
    /// rather than a fresh premium check.
    /// </summary>
    private bool isAdsEnabled;

    /// <summary>
    /// The stage to unlock in order to allow this player to see their first video ad
    /// </summary>
    public StageDesc FirstVideoAdStage { get { return firstVideoAdStage; } }
    /// <summary>
    /// Passed to GameProgress.IsStageUnlocked by VideoAdsEnabled to gate prompted and forced
    /// videos.
    /// </summary>
    [SerializeField] private StageDesc firstVideoAdStage = null;

    /// <summary>
    /// The stage to unlock in order to allow this player to see their first interstitial ad
    /// </summary>
    public StageDesc FirstInterstitialAdStage { get { return firstInterstitialAdStage; } }
    [SerializeField] private StageDesc firstInterstitialAdStage = null;

    public int ForcedVideoShowAttempts
    {
        get
        {
            // Stored in PlayerPrefs, so it survives restarts; a missing key reads as 0.
            return PlayerPrefs.GetInt("ForcedVideoShowAttempts");
        }
        set
        {
            // Incremented when a video prompt is shown, whatever the answer, and on every forced
            // video.
            PlayerPrefs.SetInt("ForcedVideoShowAttempts", value);
        }
    }

    public int IncentiveGoldAmount { get { return 150; } }


    /// <summary>
    /// Dictates if interstitial ads can show, not inclusive of stage unlock.
    /// </summary>
    public bool IsInterstitialsEnabled
    {
        get
        {
            // Needs a network with an interstitial loaded right now, not just the capability.
            // Before configuration is applied, AvailableNetworks is empty, so IsAdsEnabled
            // short-circuits and the null priority list is never read.
            return IsAdsEnabled && this.FirstAvailableInterstitialNetwork() != null;
        }
    }

    /// <summary>
    /// Dictates if video ads can show, not inclusive of stage unlock.
    /// </summary>
    public bool IsVideoAdsEnabled
    {
        get
        {
            // Checks capability only; whether a video is loaded is checked later by
            // FirstAvailableVideoAdNetwork.
            return IsAdsEnabled && this.CurrentVideoConfig.FindFirstOrDefault(x => x.HasVideoAdsCapability) != null;
        }
    }
    public bool IsOfferwallEnabled
    {
        get
        {
            return IsAdsEnabled && this.CurrentInterstitialConfig.FindFirstOrDefault(x => x.HasInterstitialCapability) != null;
        }
    }

    /// <summary>
    /// List of networks not yet initialized
    /// </summary>
    private readonly List<IAd> networks = new List<IAd>
        {
            new ChartboostAdService(),
            new SponsorPayAdService(),
            new VungleAdService(),
            new SuperSonicAdsService(),
            new EditorAdService(),
            new AdMobService()
        };

    /// <summary>
    /// Ad service networks that are have successfully initlized
    /// </summary>
    public List<IAd> AvailableNetworks = new List<IAd>();

    /// <summary>
    /// Holds the single offerwall network picked from the configuration; it stays null when that
    /// network is unsupported, and ShowOfferwall then falls back to a video.
    /// </summary>
    private IAd CurrentOfferwall;
    /// <summary>
    /// Supported video networks in configured priority order; the first entry that passes a lookup
    /// predicate is the one used.
    /// </summary>
    private List<IAd> CurrentVideoConfig;
    /// <summary>
    /// Supported interstitial networks in configured priority order, searched by
    /// FirstAvailableInterstitialNetwork.
    /// </summary>
    private List<IAd> CurrentInterstitialConfig;

    [SerializeField]
    private bool useDefaultConfiguration = false;

    /// <summary>
    /// Called when an interstitial ad is Completed/Skipped.
    /// </summary>
    private static Action interstitialFinished;

    /// <summary>
    /// Called when a video ad is Completed/Skipped.
    /// </summary>
    private static Action videoFinished;

    /// <summary>
    /// Called when an offer wall is Completed/Skipped.
    /// </summary>
    private static Action offerWallFinished;

    protected override void InitializeService()
    {
        // Clearing the serialized flag here means the server request branch is the one taken.
        useDefaultConfiguration = false;
        // Sent as the Platform query parameter, so the server's configuration is always requested
        // for this platform.
        var platform = AdPlatform.GooglePlay;

        if (useDefaultConfiguration)
        {
            GetAdNetworksForPlatform(null, CreateDefaultConfiguration());
        }
        else
        {
            // RestTools calls back with an error string and the parsed data;
            // GetAdNetworksForPlatform treats either a failure or null data as a cue to use the
            // built-in defaults.
            StartCoroutine(RestTools.Get<TrollsModel.ConfigurationData>(
                "configuration?Platform=" + platform,
                GetAdNetworksForPlatform));
        }
    }

    /// <summary>
    /// Example with the default configuration: if Vungle is not supported, CurrentVideoConfig
    /// starts with SuperSonicAds. A network listed for both video and interstitials appears in both
    /// priority lists but only once in AvailableNetworks.
    /// </summary>
    private void GetAdNetworksForPlatform(string err, TrollsModel.ConfigurationData configuration)
    {
        if (!string.IsNullOrEmpty(err) || configuration == null)
        {
            configuration = CreateDefaultConfiguration();
        }

        this.CurrentVideoConfig = new List<IAd>();
        for(var i = 0; i < configuration.VideoAdPriorities.Count; i++)
        {
            var network = configuration.VideoAdPriorities[i];

            // Takes the first entry of the built-in list that is supported here and has the
            // requested network id.
            var ad = this.networks.FindFirstOrDefault(
                c => c.IsSupported && c.AdNetwork == network);
            
            if (ad != null)
            {
                // Each newly added network sets IsAdsEnabled to true, which raises AdsEnabled once
                // per distinct network.
                AddAdNetwork(ad);
                this.CurrentVideoConfig.Add(ad);
            }
            else
            {
                Log.Info("Ads", "Ad service is not available on this platform: " + network, this);
            }
        }

        // Only one offerwall network is resolved here, and it is also registered as an available
        // network when supported.
        var offerWallAdNetwork = configuration.FindRandomOfferWall();
        var offerwall = this.networks.FindFirstOrDefault(
            c => c.IsSupported && c.AdNetwork == offerWallAdNetwork);

        if (offerwall != null)
        {
            this.CurrentOfferwall = offerwall;
            AddAdNetwork(offerwall);
        }
        else
        {
            Log.Info("Ads", "Offer wall service is not available on this platform: " + offerWallAdNetwork, this);
        }

        this.CurrentInterstitialConfig = new List<IAd>();
        for (var i = 0; i < configuration.InterstitialAdPriorities.Count; i++)
        {
            var network = configuration.InterstitialAdPriorities[i];
            var ad = this.networks.FindFirstOrDefault(
                c => c.IsSupported && c.AdNetwork == network);
            
            if (ad != null)
            {
                AddAdNetwork(ad);
                this.CurrentInterstitialConfig.Add(ad);
            }
            else
            {
                Log.Info("Ads", "Ad service is not available on this platform: " + network, this);
            }
        }

        // Manager objects and initialization happen only if at least one network was added and the
        // player is not premium; otherwise the networks are never initialized.
        if (this.IsAdsEnabled)
        {
            InstantiateManagerComponents();
        }
    }

    /// <summary>
    /// Used when the server request fails or returns nothing. The offerwall weights are 70 for
    /// Chartboost and 30 for SuperSonicAds; video tries five networks and interstitials try three,
    /// in the listed order.
    /// </summary>
    private static TrollsModel.ConfigurationData CreateDefaultConfiguration()
    {
        return new TrollsModel.ConfigurationData
        {
            OfferWallWeights = new Dictionary<TrollsModel.ConfigurationData.AdNetwork, int>
            {
                { TrollsModel.ConfigurationData.AdNetwork.Chartboost, 70 },
                { TrollsModel.ConfigurationData.AdNetwork.SuperSonicAds, 30 }
            },
            VideoAdPriorities =
                new List<TrollsModel.ConfigurationData.AdNetwork>
                {
                    TrollsModel.ConfigurationData.AdNetwork.Vungle,
                    TrollsModel.ConfigurationData.AdNetwork.SuperSonicAds,
                    TrollsModel.ConfigurationData.AdNetwork.SponsorPay,
                    TrollsModel.ConfigurationData.AdNetwork.Chartboost,
                    TrollsModel.ConfigurationData.AdNetwork.AdMob
               },
            InterstitialAdPriorities =
                new List<TrollsModel.ConfigurationData.AdNetwork>
                {
                    TrollsModel.ConfigurationData.AdNetwork.Vungle,
                    TrollsModel.ConfigurationData.AdNetwork.Chartboost,
                    TrollsModel.ConfigurationData.AdNetwork.AdMob
               }
        };
    }

    private void AddAdNetwork(IAd ad)
    {
        // The Contains check keeps a network that is configured for several ad kinds from being
        // initialized or notified twice.
        if (!AvailableNetworks.Contains(ad))
        {
            AvailableNetworks.Add(ad);
            IsAdsEnabled = true;
        }
    }

    private void InstantiateManagerComponents()
    {
        for (var i = 0; i < AvailableNetworks.Count; ++i)
        {
            var ad = AvailableNetworks[i];
            if (ad.HasManagerComponent)
            {
                // Each manager object is a child of this service's object, named after its
                // component.
                var component = new GameObject(ad.ManagerComponentName) { transform = { parent = gameObject.transform } };
                // The component is added by its type name, taken from the network itself.
                component.AddComponent(ad.ManagerComponentName);
            }
        }

        // Managers are created before any network's Initialize runs, so they already exist during
        // initialization.
        InitializeAdNetworks();
    }

    /// <summary>
    /// Initializes all ad networks.
    /// </summary>
    private void InitializeAdNetworks()
    {
        for (var i = 0; i < AvailableNetworks.Count; ++i)
        {
            var ad = AvailableNetworks[i];
            ad.Initialize();
        }

        StartCoroutine(WaitForPlayerId());
    }

    private IEnumerator WaitForPlayerId()
    {
        // Polls once per frame with no timeout until the user service exists and has an id.
        while (!Singleton<BrimedorUserService>.HasInstance() || string.IsNullOrEmpty(Singleton<BrimedorUserService>.Instance.MyId))
        {
            yield return null;
        }

        if (null != PlayerIdReceived)
        {
            PlayerIdReceived(Singleton<BrimedorUserService>.Instance.MyId);
        }
    }

    /// <summary>
    /// Goes straight to the no callback when ads or the video stage are off, when no video is
    /// loaded, or when offline. Otherwise it shows a dialog; Yes stores the yes callback for
    /// FireVideoFinished and plays an incentivized video.
    /// </summary>
    public void PromptToWatchVideoAd(Action yes, Action no, string source, string titleKey = "Ads.ShowAdPrompt.Title", string descriptionKey = "Ads.ShowAdPrompt.Description")
    {
        if (!IsAdsEnabled || !VideoAdsEnabled)
        {
            OnNoVideoAdsOk(no, source);

            return;
        }

        // Picks the highest-priority network that has a video loaded right now.
        var network = FirstAvailableVideoAdNetwork();
        if (network == null)
        {
            OnNoVideoAdsOk(no, source);

            return;
        }

        
        // Dont prompt the player for an ad if ads has failed to load
        if (network.IsInitialized && Application.internetReachability != NetworkReachability.NotReachable && network.IsVideoAdsAvailable)
        {
            ForcedVideoShowAttempts++;
            Singleton<PopupService>.Instance.ShowDialogPopup(
                titleKey, 
                descriptionKey, 
                "Yes", 
                () => OnWatchVideo(yes, source, network), 
                "No", 
                () => OnNotWatchVideo(no, source));
        }
        else
        {
            OnNoVideoAdsOk(no, source);
        }
    }

    /// <summary>
    /// Plays without a prompt and uses only networks offering non-incentivized videos, whatever
    /// isIncentivized says; it does not check IsAdsEnabled or the stage unlock.
    /// </summary>
    public void ShowVideoAd(string source, bool isIncentivized)
    {        
        var network = FirstNonIncentivizedVideoAdNetwork(); 
        if (network == null)
        {          
            Analytics.LogEvent("AdVideoNotPrompted", "Source", source);

            return;
        }

        if (network.IsInitialized && Application.internetReachability != NetworkReachability.NotReachable && network.IsVideoAdsAvailable)
        {         
            Analytics.LogEvent("ViewVideoAd", "Source", source);

            // No video callback
            videoFinished = null;
            // Clearing videoFinished first means a later FireVideoFinished has no earlier caller's
            // callback to invoke.
            network.ShowVideoAd(isIncentivized);
        }
        else
        {
            
            Analytics.LogEvent("AdVideoNotPrompted", "Source", source);
        }
    }

    public bool VideoAdsEnabled
    {
        get
        {
            // Requires both ads enabled and FirstVideoAdStage unlocked; both PromptToWatchVideoAd
            // and ForceWatchVideoAd check this.
            return (Singleton<AdService>.Instance.IsAdsEnabled && 
                    Singleton<GameProgress>.Instance.IsStageUnlocked(this.FirstVideoAdStage));
        }
    }

    private void OnWatchVideo(Action onDone, string source, IAd network)
    {
        // A null source only suppresses the analytics events; the video still plays.
        if (source != null)
        {
            Analytics.LogEvent("ViewVideoAd", "Source", source);
            Analytics.LogEvent("AdVideoPrompted", "Accepted", "true");
        }

        // Stored before ShowVideoAd, so a completion reported during that call still finds the
        // callback.
        videoFinished = onDone;
        network.ShowVideoAd(true);
    }

    private void OnNoVideoAdsOk(Action onDone, string source)
    {
        if (source != null)
        {
            Analytics.LogEvent("AdVideoNotPrompted", "Source", source);
        }

        // Called on every path that skips the video, including ones where no dialog was opened.
        DialogPopup.CloseDialog();

        if (onDone != null)
        {
            onDone.Invoke();
        }
    }

    private void OnNotWatchVideo(Action onDone, string source)
    {
        if (source != null)
        {
            Analytics.LogEvent("AdVideoPrompted", "Accepted", "false");
        }

        DialogPopup.CloseDialog();

        if (onDone != null)
        {
            onDone.Invoke();
        }
    }

    /// <summary>
    /// Same checks as PromptToWatchVideoAd but with no dialog; if the video cannot play, onDone
    /// runs immediately so the caller can go on.
    /// </summary>
    public void ForceWatchVideoAd(Action onDone)
    {
        if (!IsAdsEnabled || !VideoAdsEnabled)
        {
            OnNoVideoAdsOk(onDone, "ForcedVideoAdBeforeLevel");

            return;
        }

        var rawAd = FirstAvailableVideoAdNetwork();
        if (rawAd == null)
        {
            OnNoVideoAdsOk(onDone, "ForcedVideoAdBeforeLevel");
            return;
        }

        // Dont prompt the player for an ad if ads has failed to load
        if (rawAd.IsInitialized && Application.internetReachability != NetworkReachability.NotReachable && rawAd.IsVideoAdsAvailable)
        {
            Analytics.LogEvent("ForcedVideoAdBeforeGameplay", "Source", string.Empty);
            OnForceWatchVideo(onDone, rawAd);
        }
        else
        {
            OnNoVideoAdsOk(onDone, "ForcedVideoAdBeforeLevel");
        }
    }

    private void OnForceWatchVideo(Action onDone, IAd network)
    {
        Analytics.LogEvent("ViewVideoAd", "Source", "ForcedVideoBeforeGameplay");
        Analytics.LogEvent("ForcedVideo", "Accepted", "true");
        ForcedVideoShowAttempts++;

        videoFinished = onDone;
        // Passes false for isIncentivized, unlike the accepted prompt path.
        network.ShowVideoAd(false);
    }

    /// <summary>
    /// Used by the ad networks to re-request full screen ad content if it could not be found.
    /// Coroutines cannot be run by the caller since they are serialized components
    /// </summary>
    public void YieldAndRetryCache(string location, IAd _network)
    {
        StartCoroutine(_YieldAndRetryCache(location, _network));
    }

    private IEnumerator _YieldAndRetryCache(string location, IAd _network)
    {
        // Waits 30 seconds when offline and 5 when online, then asks the same network to show an
        // interstitial at the same location again.
        yield return new WaitForSeconds(Application.internetReachability == NetworkReachability.NotReachable ? 30.0f : 5.0f);
        if (_network != null)
        {
            _network.ShowInterstitialAd(location);
        }
    }

    /// <summary>
    /// Shows an interstitial ad given a location constant
    /// </summary>
    public bool ShowInterstitial(string locationId, Action onDone)
    {
        // Returns true only when an interstitial was actually sent to a network; when it returns
        // false, onDone is not called and the caller must continue on its own.
        if (InterstitialAdsEnabled)
        {
            var network = FirstAvailableInterstitialNetwork();
            if (network != null)
            {
                Analytics.LogEvent("ShowInterstitialAd", "Network", Enum.GetName(typeof(TrollsModel.ConfigurationData.AdNetwork), network.AdNetwork), "Source", locationId);
                // Only one interstitial callback can be pending; a second show before completion
                // replaces the first.
                interstitialFinished = onDone;
                network.ShowInterstitialAd(locationId);
                return true;
            }
            else
            {
                Analytics.LogEvent("ShowInterstitialAdFailed", "Source", locationId);
                Log.Warn("Ads", "Could not find an ad service with Interstitial Ads out of " + AvailableNetworks.Count, this);
            }
        }

        return false;
    }

    public bool InterstitialAdsEnabled
    {
        get
        {
            // Also checks the premium shop item, on top of the premium check inside IsAdsEnabled,
            // and requires FirstInterstitialAdStage to be unlocked.
            return !Singleton<GameProgress>.Instance.PremiumShopItemPurchased && Singleton<AdService>.Instance.IsAdsEnabled 
                && Singleton<GameProgress>.Instance.IsStageUnlocked(FirstInterstitialAdStage);
        }
    }

    public void ShowOfferwall(Action onDone, string source)
    {
        if (!IsAdsEnabled)
        {
            Analytics.LogEvent("OpenOfferwallFailed", "Source", source);
            return;
        }

        var network = FirstAvailableOfferwallAdNetwork();
        if (network == null)
        {
            // The fallback video is shown through ShowVideoAd, which clears videoFinished, so
            // onDone is not called on this path.
            this.ShowVideoAd(AdLocation.ShopOfferwallFail.ToString(), isIncentivized: true);
            Analytics.LogEvent("AdVideoNotPrompted", "Source", source);
            return;
        }

        // A failure here is only logged; onDone is neither stored nor called.
        if (network.IsInitialized && Application.internetReachability != NetworkReachability.NotReachable
            && network.IsSupported)
        {
            Analytics.LogEvent("OpenOfferwall", "Network", Enum.GetName(typeof(TrollsModel.ConfigurationData.AdNetwork), network.AdNetwork), "Source", source);
            offerWallFinished = onDone;
            network.ShowOfferwall();
        }
        else
        {
            Analytics.LogEvent("OpenOfferwallFailed", "Source", source);
        }
    }

    
    /// <summary>
    /// Asks every available network for its reward, and also queries the gold server for each
    /// network whose ToString() equals that name.
    /// </summary>
    public void RequestAdGoldReward()
    {
        for(var i = 0; i < AvailableNetworks.Count; i++)
        {            
            var ad = AvailableNetworks[i];
            ad.RequestGoldReward();

            if (ad.ToString() == "SuperSonicAdsService")
            {
                QueryGoldServer();
            }
        }
    }

    public void RequestSSAGold()
    {
        QueryGoldServer();
    }

    private void QueryGoldServer()
    {
        StartCoroutine(RestTools.Get<int>(string.Format(ClaimGoldRewardFormat, Singleton<BrimedorUserService>.Instance.MyId), GoldReceived));
    }

    /// <summary>
    /// The error string is ignored; zero or negative amounts credit nothing and raise no event.
    /// </summary>
    public void GoldReceived(string error, int gold)
    {
        if (gold > 0)
        {
            // Adds the amount to GameProgress gold before listeners are notified.
            Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(gold, false);

            if (null != GoldAwarded)
            {
                GoldAwarded(gold);

                Singleton<Sound>.Instance.Play(GoldBoughtSound);
            }
        }
    }

    private IAd FirstAvailableInterstitialNetwork()
    {
        var network = this.CurrentInterstitialConfig.FindFirstOrDefault(
            x => x.HasInterstitialCapability && x.IsInterstitialAvailable);

        return network;
    }

    public IAd FirstNonIncentivizedVideoAdNetwork()
    {
        var network = this.CurrentVideoConfig.FindFirstOrDefault(
            x => x.HasVideoAdsCapability && x.HasNonIncentivizedVideoAds && x.IsVideoAdsAvailable);

        return network;
    }

    public IAd FirstAvailableVideoAdNetwork()
    {
        var network = this.CurrentVideoConfig.FindFirstOrDefault(
            x => x.HasVideoAdsCapability && x.IsVideoAdsAvailable);

        return network;
    }

    /// <summary>
    /// Returns the one offerwall chosen at configuration time, or null when it was unsupported.
    /// </summary>
    private IAd FirstAvailableOfferwallAdNetwork()
    {
        var network = this.CurrentOfferwall;
        return network;
    }

    /// <summary>
    /// Notifies all ad networks when the application is paused
    /// </summary>
    public void OnApplicationPause(bool isPaused)
    {
        // Networks are notified only while ads are enabled; after the player turns premium, pause
        // changes are no longer passed on.
        if (IsAdsEnabled)
        {
            for (var i = 0; i < AvailableNetworks.Count; ++i)
            {
                var ad = AvailableNetworks[i];
                ad._OnApplicationPause(isPaused);
            }
        }
    }

    /// <summary>
    /// Iterates all available ad networks and notifies them of destruction
    /// </summary>
    protected override void Shutdown()
    {
        // Same gate as pausing: with ads disabled at shutdown, networks get no destroy notice.
        if (IsAdsEnabled)
        {
            for (var i = 0; i < AvailableNetworks.Count; ++i)
            {
                var ad = AvailableNetworks[i];
                ad._OnDestroy();
            }
        }
    }

    public void ToggleMusic(bool isPausing)
    {
        // Does nothing when no Music instance exists.
        if (Singleton<Music>.HasInstance())
        {
            if (isPausing)
            {
                Singleton<Music>.Instance.PauseMusic();
            }
            else
            {
                Singleton<Music>.Instance.ResumeMusic();
            }
        }
    }

    /// <summary>
    /// Allows listeners to be notified of an AdsEnabled Changed event
    /// </summary>
    /// <param name="addAdsShopItem">The callback to invoke.</param>
    public static void ListenForAdsEnabled(Action<bool> addAdsShopItem)
    {
        // Removing before adding keeps repeated calls from subscribing the same callback twice,
        // and the callback gets the current state immediately. It receives false when no AdService
        // instance exists yet.
        AdsEnabled -= addAdsShopItem;

        addAdsShopItem(Singleton<AdService>.HasInstance() && Singleton<AdService>.Instance.isAdsEnabled);

        AdsEnabled += addAdsShopItem;
    }

    /// <summary>
    /// Fires when any completed event happens for interstitial ads
    /// </summary>
    public void FireInterstitialFinished()
    {       
        if (null != interstitialFinished)
        {
            interstitialFinished.Invoke();
        }

        // Cleared after the call so a repeated completion from a network does not invoke the
        // caller's callback again.
        interstitialFinished = null;
    }

    /// <summary>
    /// Fires when any completed event happens for video ads
    /// </summary>
    public void FireVideoFinished()
    {
        if (null != videoFinished)
        {
            // Invoke the callback that was added
            videoFinished.Invoke();
        }

        // Music is resumed after every video completion, even when no callback was pending.
        ToggleMusic(false);
        videoFinished = null;
    }

    /// <summary>
    /// Fires when any completed event happens for offerwall ads
    /// </summary>
    public void FireOfferWallFinished()
    {
        if (null != offerWallFinished)
        {
            offerWallFinished.Invoke();
        }

        offerWallFinished = null;
    }
}

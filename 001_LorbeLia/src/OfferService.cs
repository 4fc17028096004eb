/*
 * Decides when to show a promotional offer and keeps the offer records stored in game progress.
 * TryToShowValidOffer passes a chain of gates: not shown within the cooldown, not premium, first
 * offer stage unlocked, and every third attempt. It then tries the review offer, the Facebook like
 * offer and the gold shop offer in turn, chosen by a cycle counter kept in PlayerPrefs. ShowOffer
 * records the view, raises OfferStarted and opens the matching popup or service request, and the
 * caller's callback waits in offerClosed until FireOfferClosed. Update reopens the window after
 * the cooldown and ends timed offers whose time has run out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfferService : ServiceSingleton<OfferService>
{
    public static event Action<OfferDesc> OfferStarted;
    public static event Action<OfferDesc> OfferEnded;
    /// <summary>
    /// Holds the completion callback of the offer on screen. FireOfferClosed invokes it once and
    /// then clears it.
    /// </summary>
    public static event Action offerClosed;

    /// <summary>
    /// Persisted attempt counter. Only multiples of three let an offer through; other values are
    /// counted and skipped.
    /// </summary>
    public int OfferShowAttempts
    {
        get { return PlayerPrefs.GetInt("OfferShownTimes"); }
        set { PlayerPrefs.SetInt("OfferShownTimes", value); }
    }

    /// <summary>
    /// Persisted counter that advances when an already-recorded offer is shown again. Its remainder
    /// modulo 3 selects which offer kinds may be tried.
    /// </summary>
    public int OfferCycleVector
    {
        get { return PlayerPrefs.GetInt("OfferCycleVector"); }
        set { PlayerPrefs.SetInt("OfferCycleVector", value); }
    }

    [SerializeField]
    List<ShopOfferDesc> weeklyOffers;

    [SerializeField]
    List<ShopOfferDesc> goldOffers;

    [SerializeField]
    List<RewardOfferDesc> socialOffers;

    [SerializeField]
    private SceneLoad specialPopup;

    [SerializeField]
    private SceneLoad singlePopup;

    [SerializeField]
    private SceneLoad socialPopup;

    [SerializeField]
    private FSMStateName mapState;

    /// <summary>
    /// Set when an offer is shown and cleared by Update once the cooldown has passed, which limits
    /// offers to one per cooldown window.
    /// </summary>
    private bool hasShownOffer;

    public StageDesc FirstOfferStage { get { return StageRegistry.Forest_7; } }

    public void DebugResetAllOffers()
    {
        Log.Error("Offer", ErrorCode.offerResetNotImplementedInLiveBuilds, "Reset not implemented in LIVE builds.");
    }

    public bool DebugTryToShowValidOffer(StageDesc stage)
    {
        Log.Error("Offer", ErrorCode.offerResetNotImplementedInLiveBuilds, "Not implemented in LIVE builds.");
        return false;
    }

    /// <summary>
    /// Because the callback is cleared after the call, a second call does nothing until a new offer
    /// stores another callback.
    /// </summary>
    public static void FireOfferClosed()
    {
        if(offerClosed != null)
        {
            offerClosed();
        }
        offerClosed = null;
    }

    float timeOfferWasShown;

    /// <summary>
    /// Cooldown between offers, 25 minutes by default.
    /// </summary>
    [SerializeField]
    float timeBetweenOffersInSeconds = 25f * 60f;

    public bool TryToShowValidOffer(StageDesc stage, System.Action onDone)
    {
        if (hasShownOffer)
        {
            return false;
        }

        if (GameProgress.IsPremium)
        {
            return false;
        }

        if (!Singleton<GameProgress>.Instance.IsStageUnlocked(FirstOfferStage)) { return false; }

        // Starting from 0 the call proceeds, 1 and 2 are rejected and incremented, and 3 proceeds
        // again. A call that proceeds only advances the counter when ShowOffer finds an existing
        // record, so a failed or first showing leaves it on a multiple of three.
        if (OfferShowAttempts % 3 != 0)
        {
            OfferShowAttempts++;
            return false;
        }

        // With a non-negative counter, the review offer is tried only at remainder 0, the like
        // offer at remainder 0 or 1, and the gold shop offer at any remainder.
        if (CanShowOffers && Singleton<ReviewService>.Instance.IsAskForReviewAvailable() && OfferCycleVector % 3 <= 0)
        {
            var offer = OfferRegistry.AskForReviewOffer;
            if (offer != null && offer.IsValid && Singleton<GameProgress>.Instance.IsStageUnlocked(offer.OfferAvailableStage) && !Singleton<GameProgress>.Instance.AskedForFacebookLike)
            {
                // The callback is stored before the offer is shown so that FireOfferClosed can
                // reach it when the offer is dismissed.
                offerClosed = onDone;
                ShowOffer(offer);
                return true;
            }
        }

        if (Singleton<FacebookLikeService>.HasInstance() && OfferCycleVector % 3 <= 1 && CanShowOffers && Singleton<FacebookLikeService>.Instance.IsLikeAvailable())
        {
            var offer = OfferRegistry.FacebookLikeOffer;
            if (offer != null && offer.IsValid && Singleton<GameProgress>.Instance.IsStageUnlocked(offer.OfferAvailableStage))
            {
                offerClosed = onDone;
                ShowOffer(offer);
                return true;
            }
        }

        // Shop offers also need an initialized shop service on top of the general offer
        // conditions.
        if (CanShowShopOffers && OfferCycleVector % 3 <= 2)
        {
            var offer = OfferRegistry.ShopOffer_Gold1;
            if (offer != null && offer.IsValid && Singleton<GameProgress>.Instance.IsStageUnlocked(offer.OfferAvailableStage))
            {
                offerClosed = onDone;
                ShowOffer(offer);
                return true;
            }
        }

        // On false, onDone is not stored, so the caller has to continue on its own.
        return false;
    }

    private static bool CanShowShopOffers
    {
        get
        {
            return CanShowOffers
                && Singleton<ShopService>.HasInstance()
                && Singleton<ShopService>.Instance.IsInitialized;
        }
    }

    /// <summary>
    /// Offers of any kind need game progress to exist, be loaded and have the shop unlocked.
    /// </summary>
    private static bool CanShowOffers
    {
        get
        {
            return Singleton<GameProgress>.HasInstance()
                && Singleton<GameProgress>.Instance.Loaded
                && Singleton<GameProgress>.Instance.ShopUnlocked;
        }
    }

    /// <summary>
    /// Prefers a weekly offer that is still running. Otherwise it picks a weekly entry by week of
    /// year: day 100 gives week 14, which with 4 weekly offers is index 2. If that entry is invalid
    /// it falls back to a random gold offer.
    /// </summary>
    private ShopOfferDesc FindWeeklySessionOffer()
    {
        int currentWeek = DateTime.Now.DayOfYear / 7;

        var activeOffer = FindAnyActiveShopOffers();
        if (activeOffer == null)
        {
            activeOffer = weeklyOffers[currentWeek % weeklyOffers.Count];

            if (!activeOffer.IsValid)
            {
                activeOffer = goldOffers.Random();
            }
        }
        return activeOffer;
    }

    private void EndFinishedOffers()
    {
        // Nothing is ended until progress is loaded and the shop inventory is initialized.
        if (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded) return;
        if (!Singleton<ShopInventory>.HasInstance() || !Singleton<ShopInventory>.Instance.Initialized) return;

        var allOfferDatas = Singleton<GameProgress>.Instance.Offers;
        for (int i = 0; i < allOfferDatas.Count; i++)
        {
            var offerData = allOfferDatas[i];
            // Only active offers whose stored time has run out are ended. A record with no
            // matching description stays active and a warning is logged on every pass.
            if (offerData.Active && !IsOfferTimeStillActive(offerData))
            {
                var offerDesc = OfferRegistry.FindByName(offerData.Name);
                if (offerDesc != null)
                {
                    EndOffer(offerData, offerDesc);
                }
                else
                {
                    Log.WarnNullRef("Offer", "shopOffer = " + offerData.Name, this);
                }
            }
        }
    }

    /// <summary>
    /// Also ends expired weekly offers it meets while scanning. When several weekly offers are
    /// still running, the last one in the list is returned.
    /// </summary>
    public ShopOfferDesc FindAnyActiveShopOffers()
    {
        var allOfferDatas = Singleton<GameProgress>.Instance.Offers;
        ShopOfferDesc result = null;
        for (int i = 0; i < allOfferDatas.Count; i++)
        {
            var offerData = allOfferDatas[i];
            if (offerData.Active)
            {
                var offerDesc = ShopOfferRegistry.FindByName(offerData.Name);
                if (offerDesc != null && offerDesc.IsWeekly)
                {
                    if (IsOfferTimeStillActive(offerData))
                    {
                        result = offerDesc;
                    }
                    else
                    {
                        EndOffer(offerData, offerDesc);
                    }
                }
            }
        }
        return result;
    }

    private void EndOffer(TrollsModel.OfferData data, OfferDesc offer)
    {
        // Marks the stored record inactive and flags progress for saving before notifying
        // OfferEnded listeners.
        data.Active = false;
        Singleton<GameProgress>.Instance.SetDirty();

        if (OfferEnded != null)
        {
            OfferEnded(offer);
        }
    }

    private bool IsOfferTimeStillActive(TrollsModel.OfferData offer)
    {
        return Singleton<GameProgress>.Instance.IsOfferTimeStillActive(offer);
    }

    public void Update()
    {
        // Runs every frame: clears the shown flag once the cooldown has passed, then ends offers
        // that have expired.
        if (timeOfferWasShown + timeBetweenOffersInSeconds < Time.time)
        {
            hasShownOffer = false;
        }
        EndFinishedOffers();
    }

    private void ShowOffer(OfferDesc offerDesc)
    {
        // A first showing creates a record with ViewCount 1 and leaves both counters alone. Repeat
        // showings raise the view count and both counters.
        var tOffer = Singleton<GameProgress>.Instance.Offers.FindFirstOrDefault(offer => offer.Name == offerDesc.Name);
        if (tOffer == null)
        {
            CreateOfferData(offerDesc);
        }
        else
        {
            tOffer.ViewCount += 1;
            OfferCycleVector += 1;
            OfferShowAttempts += 1;
            Singleton<GameProgress>.Instance.SetDirty();
        }

        if (OfferStarted != null)
        {
            OfferStarted(offerDesc);
        }

        // A popup opens only for shop special offers and Facebook reward offers. Like and review
        // offers go to their services, and any other type shows nothing yet still counts as shown.
        var shopOfferDesc = offerDesc as ShopOfferDesc;
        if (shopOfferDesc != null)
        {
            if (offerDesc.Type == OfferType.ShopSpecial)
            {
                specialPopup.Load(this, (go) => OpenSpecialOfferPanel(go, shopOfferDesc));
            }
        }
        else
        {
            var rewardOfferDesc = offerDesc as RewardOfferDesc;
            if (rewardOfferDesc != null)
            {
                if (offerDesc.Type == OfferType.Facebook)
                {
                    socialPopup.Load(this, (go) => OpenSocialofferPanel(go, rewardOfferDesc));
                }
            }
            else if (offerDesc.Type == OfferType.FacebookLike)
            {
                Singleton<FacebookLikeService>.Instance.AskForFacebookLike();
            }
            else if (offerDesc.Type == OfferType.AskForReview)
            {
                Singleton<ReviewService>.Instance.AskForReview();
            }
        }

        // The cooldown starts here for every offer passed in, whichever branch ran above.
        timeOfferWasShown = Time.time;
        hasShownOffer = true;
    }

    private void CreateOfferData(OfferDesc offerDesc)
    {
        // An offer with a duration of zero or less is recorded but never marked active, so the
        // expiry logic skips it.
        var offerData = new TrollsModel.OfferData()
        {
            TimeStarted = DateTime.Now.Ticks,
            Name = offerDesc.Name,
            ViewCount = 1,
            Duration = offerDesc.DurationInSeconds,
            Active = offerDesc.DurationInSeconds > 0,
        };
        Singleton<GameProgress>.Instance.Offers.Add(offerData);
        Singleton<GameProgress>.Instance.SetDirty();
    }

    /// <summary>
    /// Called once the social popup scene has loaded, and fills the social panel singleton with the
    /// offer.
    /// </summary>
    void OpenSocialofferPanel(GameScene go, RewardOfferDesc offerDesc)
    {
        Singleton<SocialOfferPanel>.Instance.UpdateLayout(offerDesc);
    }

    /// <summary>
    /// Called once the special popup scene has loaded, and opens the single-offer panel singleton
    /// at the origin.
    /// </summary>
    void OpenSpecialOfferPanel(GameScene obj, ShopOfferDesc shopOfferDesc)
    {
        Singleton<SingleOfferPanel>.Instance.Open(Vector3.zero, shopOfferDesc);
    }
}

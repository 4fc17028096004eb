/*
 * Adds a timed share reward to a social service: the reward becomes claimable once the whole days
 * since the stored claim time reach the configured interval. ReceiveShareReward grants it, stamps
 * the current time and raises ShareRewardAvailable.
 */
using System;
using UnityEngine;

public abstract class SocialShareService<TService> : SocialService<TService, SocialUser> where TService : class {
    [SerializeField]
    private RewardOfferDesc shareReward;

    public event Action<Reward> ShareRewardAvailable = delegate {
    };

    public RewardOfferDesc ShareReward {
        get {
            return shareReward;
        }
    }

    public bool IsShareRewardAvailable() {
        if (ShareReward == null) {
            return false;
        }

        // Days are floored to whole days, so with the default interval of 3, a claim made 2.9 days
        // ago gives 2 and the reward stays unavailable. An interval of 0 never allows the reward.
        if (DaysBetweenBonus > 0) {
            return DaysSinceLastShareBonus >= DaysBetweenBonus;
        }

        return false;
    }

    public double DaysSinceLastShareBonus {
        get {
            // ShareRewardReceivedTime is read as DateTime ticks, and until progress is loaded this
            // reports 0 days.
            if (Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded) {
                TimeSpan timeSinceLastBonus = DateTime.Now - new DateTime(ShareRewardReceivedTime);
                float days = (float)timeSinceLastBonus.TotalDays;
                return Mathf.FloorToInt(days);
            }

            return 0;
        }
    }

    [SerializeField]
    private int daysBetweenShareReward = 3;

    public int DaysBetweenBonus {
        get {
            return Singleton<TService>.HasInstance() ? daysBetweenShareReward : 0;
        }
    }

    public abstract long ShareRewardReceivedTime {
        get;
        set;
    }

    public void ReceiveShareReward() {
        Analytics.LogEvent("SocialPostBonusReceived", "Network", SocialNetworkName);

        ShareReward.UnlockReward();
        ShareRewardReceivedTime = DateTime.Now.Ticks;
        ShareRewardAvailable(ShareReward.Reward);
    }
}

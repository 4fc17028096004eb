/*
 * Offer holding a serialized Reward; UnlockReward grants it through Reward.Unlock, so a reward
 * must be assigned first.
 */
using System;
using UnityEngine;

[Serializable]
public class RewardOfferDesc : OfferDesc {
    [SerializeField]
    private Reward reward;

    public RewardOfferDesc() : base()
    {
        
    }

    public Reward Reward
    {
        get { return reward; }
        set { reward = value; }
    }

    public void UnlockReward()
    {
        Reward.Unlock();
    }
}

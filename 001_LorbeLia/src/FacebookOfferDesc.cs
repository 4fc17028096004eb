/*
 * Reward offer valid only while its base checks pass, Facebook is disconnected and no share reward
 * is available.
 */
using System;
using UnityEngine;

[Serializable]
public class FacebookOfferDesc : RewardOfferDesc {
    public FacebookOfferDesc() : base()
    {
        
    }

    public override bool IsValid
    {
            get { return base.IsValid && !Singleton<FacebookService>.Instance.IsConnected && !Singleton<FacebookService>.Instance.IsShareRewardAvailable(); }
    }
}

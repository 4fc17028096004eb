/*
 * Extends the social data panel with a connect reward block, shown only while that reward is
 * available and with its gold amount in the label. Post does nothing.
 */
using UnityEngine;

public class FacebookDebugDataPanel : SocialDataPanel<FacebookService>
{
    [SerializeField]
    private IntLabel connectReward;

    [SerializeField]
    private GameObject connectContent;

    public override void UpdateLayout()
    {
        base.UpdateLayout();
        connectContent.SetActive(Singleton<FacebookService>.Instance.IsConnectRewardAvailable());
        connectReward.Value = Singleton<FacebookService>.Instance.ConnectReward.Reward.Gold;
    }

    public void Post()
    {

    }
}

/*
 * Shows a countdown video ad screen. Show switches the ads state machine to its video state and
 * starts a coroutine that updates the label each frame. When the timer runs out, or Close forces
 * it to zero, CloseVideoAd switches the state machine off and grants incentive gold only for
 * incentivized views that were not closed early. It then signals that the video finished.
 */
using System.Collections;
using UnityEngine;

public class VideoAd : Singleton<VideoAd>
{
    [SerializeField]
    private IntLabel label;

    [SerializeField]
    private float countdownTimer;

    private bool closedEarly;
    private float timer;

    public bool LastViewWasIncentivized
    {
        get;
        private set;
    }

    public void Show( bool isIncentivized )
    {
        Singleton<MainGUIFSM>.Instance.Go( "AdsFSM", "Video" );
        LastViewWasIncentivized = isIncentivized;
        closedEarly = false;
        StartCoroutine( CountDown() );
    }

    private IEnumerator CountDown()
    {
        timer = countdownTimer;
        while( timer > 0 )
        {
            timer -= Time.deltaTime;
            label.Value = Mathf.RoundToInt( timer );
            yield return null;
        }

        CloseVideoAd();

        yield break;
    }

    public void Close()
    {
        // Zeroing the timer ends the countdown on its next frame, and the flag blocks the reward.
        closedEarly = true;
        timer = 0;
    }

    private void CloseVideoAd()
    {
        Singleton<MainGUIFSM>.Instance.Go( "AdsFSM", "Off" );

        if( LastViewWasIncentivized && !closedEarly )
        {
            Singleton<AdService>.Instance.GoldReceived( string.Empty, Singleton<AdService>.Instance.IncentiveGoldAmount );
        }

        Singleton<AdService>.Instance.FireVideoFinished();
    }
}

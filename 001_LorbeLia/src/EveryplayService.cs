/*
 * Provides an Everyplay share service that reports itself unavailable and unconnected, and its
 * login and logout do nothing. Its connected flag and share reward time are kept on the
 * GameProgress singleton. Share either grants the reward or shows a thank-you popup, and a private
 * recording flag follows level start and end.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class EveryplayService : SocialShareService<EveryplayService>
{
    public EveryplayService()
    {
    }

    public bool IsAvailable
    {
        get
        {
            return false;
        }
    }

    private void OnLevelEnded(LevelDesc levelDesc, LevelEndType levelEndType)
    {
        // A null level logs an error and returns with recording unchanged.
        if(levelDesc == null)
        {
            Log.ErrorNullRef("Everyplay", "levelDesc", null);
            return;
        }
        // Surrender and Retry clear the flag here; with a non-null level every path leaves
        // recording false.
        if (levelEndType == LevelEndType.Surrender || levelEndType == LevelEndType.Retry)
            recording = false;
        if (!recording)
            return;
        recording = false;
    }

    /// <summary>
    /// Sets recording only when it is not already set, so repeated starts leave it true.
    /// </summary>
    private void OnLevelStarted(LevelDesc levelDesc)
    {
        if (recording)
            return;
        recording = true;
    }

    protected override void Begin()
    {
    }

    public override long ShareRewardReceivedTime
    {
        get
        {
            return Singleton<GameProgress>.Instance.EveryplayShareRewardGainedTime;
        }
        set
        {
            Singleton<GameProgress>.Instance.EveryplayShareRewardGainedTime = value;
        }
    }

    public override bool IsConnected
    {
        get
        {
            return false;
        }
    }

    public override bool HasConnected
    {
        get
        {
            return Singleton<GameProgress>.Instance.EveryplayConnected;
        }
        set
        {
            Singleton<GameProgress>.Instance.EveryplayConnected = value;
        }
    }

    public override bool CanInviteFriends
    {
        get
        {
            return false;
        }
    }

    protected override void Login(Action onConnected = null, Action onConnectFail = null)
    {
    }

    protected override void Logout()
    {
    }

    public override string SocialNetworkName
    {
        get
        {
            return "Everyplay";
        }
    }

    public void OnUploadDidComplete(int videoId)
    {
    }

    /// <summary>
    /// Grants the reward when IsShareRewardAvailable allows it, otherwise only thanks the player;
    /// nothing is uploaded here.
    /// </summary>
    public void Share()
    {
        if (IsShareRewardAvailable())
            ReceiveShareReward();
        else
            Singleton<PopupService>.Instance.ShowShareThankYou();
    }

    private bool recording;
}

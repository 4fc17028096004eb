/*
 * Runs the victory screen. Go enters the on state and fills the layout from the current stage,
 * level and level stats, and the button handlers send the player onward. UpdateLayout stops with a
 * warning if the stage, level or leaderboard id is missing. Otherwise it hands the values to the
 * overload that fills the banner, the passed-a-friend panel and either the horde or the regular
 * sub-panel, and then plays the particle systems. OnContinue chooses between the next horde round,
 * the next campaign stage, the credits and the map or menu, mostly after an interstitial ad.
 */
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

public class VictoryPanel : ServiceSingleton<VictoryPanel>
{
    [SerializeField]
    private SceneLoad creditsScene;

    [SerializeField]
    private FSMStateName onState = new FSMStateName();

    [SerializeField]
    private FSMStateName offState = new FSMStateName();

    [SerializeField]
    private LevelBanner banner = new LevelBanner();

    [SerializeField]
    private PassedAFriendPanel passedAFriend = new PassedAFriendPanel();

    [SerializeField]
    private RegularVictoryPanel regular = new RegularVictoryPanel();

    [SerializeField]
    private HordeVictoryPanel horde = new HordeVictoryPanel();

    [SerializeField]
    private List<ParticleSystem> particleSystems = new List<ParticleSystem>();

    #region Accessors

    public FSMStateName OnState
    {
        get { return onState; }
        set { onState = value; }
    }

    public FSMStateName OffState
    {
        get { return offState; }
        set { offState = value; }
    }

    #endregion

    public void Go()
    {
        OnState.Go();
        UpdateLayout();
    }

    protected override void InitializeService()
    {
        // When this runs in the editor with the victory scene loaded, the layout is filled without
        // waiting for Go.
        if( Application.isEditor && Application.loadedLevelName == "LevelVictory" )
        {
            UpdateLayout();
        }
    }

    public void UpdateLayout()
    {
        var stage = PausableSingleton<Stage>.Instance.Current;
        if( stage == null )
        {
            Log.WarnNullRef( "Level.Victory", "stage", this );
            return;
        }

        var level = PausableSingleton<Stage>.Instance.Level;
        if( level == null )
        {
            Log.WarnNullRef( "Level.Victory", "level", this );
            return;
        }

        var currentId = level.LoaderboardId;

        if( currentId == null )
        {
            Log.WarnNullRef( "Level.Victory", "currentId", this );
            return;
        }

        var isHorde = stage.IsHorde;
        var stageName = stage.Name;
        var isFriendPassed = Singleton<LevelStats>.Instance.LeaderboardIndexImproved;
        var leaderboardScore = Singleton<LevelStats>.Instance.LeaderboardScore;
        var oldLeaderboardScore = Singleton<LevelStats>.Instance.OldLeaderboardScore;

        UpdateLayout( currentId, isHorde, stageName, leaderboardScore, oldLeaderboardScore, isFriendPassed );
        PlayParticles();
    }

    public void UpdateLayout( LeaderboardId currentId, bool isHorde, string stageName,
        int leaderboardScore, int oldLeaderboardScore, bool isFriendPassed )
    {
        // The leaderboard for this level supplies the player's index to the friend panel.
        var current = LeaderboardService.Get( currentId, true );
        var difficulty = PausableSingleton<Stage>.Instance.Difficulty;

        banner.UpdateLayout( LocalizationExt.Get( "VictoryBang" ), isHorde, difficulty,
            PausableSingleton<Stage>.Instance.DifficultyCompleted, PausableSingleton<Stage>.Instance.MaxDifficultyToPlay );

        // The friend panel is hidden when no friend was passed, and it is only filled when shown.
        passedAFriend.SetActive( isFriendPassed );
        if( isFriendPassed )
        {
            passedAFriend.UpdateLayout( isHorde, current, current.MyIndex );
        }

        // Exactly one of the horde and regular panels is active, matching the stage type.
        horde.SetActive( isHorde );
        regular.SetActive( !isHorde );
        if( isHorde )
        {
            horde.UpdateLayout( isFriendPassed, leaderboardScore, oldLeaderboardScore );
        }
        else
        {
            regular.UpdateLayout( isFriendPassed, stageName, difficulty, leaderboardScore, oldLeaderboardScore );
        }
    }

    private void PlayParticles()
    {
        for( int i = 0; i < particleSystems.Count; i++ )
        {
            var particle = particleSystems[i];
            particle.Play( true );
        }
    }

    public void OnRetry()
    {
        // When ShowInterstitial returns false, the retry runs here directly. Otherwise it is left
        // to the callback passed in.
        if( !Singleton<AdService>.Instance.ShowInterstitial( AdLocation.DefeatRetry.ToString(), LevelEnd.HideAndRetry ) )
        {
            LevelEnd.HideAndRetry();
        }
    }

    public void OnContinue()
    {
        OffState.Go();
        // The finished stage comes from the level stats, while the credits check below reads the
        // stage service's current stage.
        var stageFinished = Singleton<LevelStats>.Instance.Level.Stage;
        var nextStage = Singleton<Campaign>.Instance.NextStage( stageFinished );

        // The order decides: a horde stage always moves to its next round, and a next stage whose
        // campaign has a map comes next. A current stage of Mountains_Boss loads the credits, and
        // anything else returns to the map or menu.
        if( stageFinished != null && stageFinished.IsHorde )
        {
            ContinueHordeLevel( stageFinished );
        }
        else if( nextStage != null && nextStage.Campaign && nextStage.Campaign.HasMap )
        {
            ContinueCampaign( stageFinished, nextStage );
        }
        else if( PausableSingleton<Stage>.Instance.Current == StageRegistry.Mountains_Boss )
        {
            ContinueCredits();
        }
        else
        {
            LevelEnd.HideAndGoToMapOrMenu();
        }
    }

    private void ContinueCredits()
    {
        // All stage objects are destroyed before the credits scene loads with no completion
        // callback.
        PausableSingleton<Stage>.Instance.DestroyAll();
        creditsScene.Load( PausableSingleton<Stage>.Instance, null );
        return;
    }

    private void ContinueCampaign( StageDesc stage, StageDesc nextStage )
    {
        if( Singleton<OfferService>.Instance.TryToShowValidOffer( stage, null ) )
        {
        }

        // This uses the same fallback as retry: without an ad, the next stage loads directly.
        if( !Singleton<AdService>.Instance.ShowInterstitial( AdLocation.LevelComplete.ToString(), () => LevelEnd.GoToNextStage( nextStage ) ) )
        {
            LevelEnd.GoToNextStage( nextStage );
        }
    }

    private static void ContinueHordeLevel( StageDesc stage )
    {
        if( Singleton<OfferService>.Instance.TryToShowValidOffer( stage, null ) )
        {
        }

        // Without an ad, the next round starts at once.
        if( !Singleton<AdService>.Instance.ShowInterstitial( AdLocation.LevelComplete.ToString(), LevelEnd.GoToNextRound ) )
        {
            LevelEnd.GoToNextRound();
        }
    }

    public void OnMap()
    {
        if( !Singleton<AdService>.Instance.ShowInterstitial( AdLocation.LevelComplete.ToString(), LevelEnd.HideAndGoToMapOrMenu ) )
        {
            LevelEnd.HideAndGoToMapOrMenu();
        }
    }
}

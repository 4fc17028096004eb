/*
 * Shows the horde-stage menu button with the player's horde level, and opens that stage's preview
 * when clicked. Start waits frame by frame until game progress has loaded and the stage exists,
 * then subscribes to stage-unlock and horde-round events and lays out for the first time. The
 * started flag keeps OnEnable from laying out before then. The content is visible only while the
 * stage is unlocked and the map panel's GUI is showing.
 */
using System.Collections;
using UnityEngine;

public class ValhallaMenuButton : MonoBehaviour
{
    [SerializeField]
    private SceneLoad LevelPreview;

    [SerializeField]
    private IntLabel level;

    [SerializeField]
    private GameObject content;

    private bool started;

    public IEnumerator Start()
    {
        while( !Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded || !PausableSingleton<Stage>.HasInstance() )
        {
            yield return null;
        }
        // The handlers are removed in OnDestroy.
        Campaign.StageUnlocked += OnStageUnlocked;
        GameProgress.HordeRoundChangedEvent += OnHordeRoundChanged;
        started = true;
        UpdateLayout();
    }

    private void OnStageUnlocked( StageDesc stage )
    {
        UpdateLayout();
    }

    private void OnHordeRoundChanged( EndlessLevelDesc desc, int i )
    {
        UpdateLayout();
    }

    public void OnDestroy()
    {
        Campaign.StageUnlocked -= OnStageUnlocked;
        GameProgress.HordeRoundChangedEvent -= OnHordeRoundChanged;
    }

    public void OnEnable()
    {
        if( started )
        {
            UpdateLayout();
        }
    }

    public void LoadScene()
    {
        if( ShouldBeVisible )
        {
            // The current stage is set before the preview scene loads, and Done then opens the
            // preview panel.
            PausableSingleton<Stage>.Instance.Current = StageRegistry.Forest_Horde;
            LevelPreview.Load( this, Done );
        }
    }

    private void Done( GameScene gameScene )
    {
        Singleton<LevelPreviewPanel>.Instance.Open( Vector3.zero );
    }

    private bool ShouldBeVisible
    {
        get
        {
            return Singleton<Campaign>.HasInstance()
                && Singleton<Campaign>.Instance.IsStageUnlocked( StageRegistry.Forest_Horde )
                && Singleton<MapPanel>.HasInstance()
                && Singleton<MapPanel>.Instance.IsGUIShowing;
        }
    }

    private void UpdateLayout()
    {
        if( Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded )
        {
            // The saved horde round for the stage's endless level is converted into the level
            // shown on the label.
            level.Value = HordeStage.Level( Singleton<GameProgress>.Instance.GetHordeRound( StageRegistry.Forest_Horde.EndlessLevel ) );
            NGUITools.SetActive( content, ShouldBeVisible );
        }
    }
}

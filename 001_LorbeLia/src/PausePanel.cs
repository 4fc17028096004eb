/*
 * Pause screen for a level: shows either the horde or the regular sub-panel plus a level banner,
 * and pauses music while enabled. Start waits until a stage with a current level exists before
 * OnEnable may refresh the layout. Closing goes through the dialog panel, whose close callback
 * turns the splash state machine off and then resumes, restarts or surrenders the stage. In the
 * editor, a scene named LevelPause opens the panel after a second and opens it again a second
 * after each close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : Singleton<PausePanel>
{
    [SerializeField]
    LevelBanner banner;

    [SerializeField]
    RegularPausePanel regular;

    [SerializeField]
    HordePausePanel horde;

    [SerializeField]
    FSMStateName offState;

    [SerializeField]
    PopupDescriptor restartPopup;

    [SerializeField]
    SceneLoad settings;

    [SerializeField]
    GameObject restartButton;

    [SerializeField]
    private DialogPanel dialogPanel;
    
    /// <summary>
    /// Stays false until Start finds a current stage, so an early OnEnable skips the layout refresh
    /// and the music pause.
    /// </summary>
    bool isStarted = false;

    public void OnEnable()
    {
        if (!isStarted) { return; }
        Log.Info("GUI.Level.Pause", "OnEnable");
        UpdateLayout();
        if (Singleton<Music>.HasInstance())
        {
            Singleton<Music>.Instance.PauseMusic();
        }
    }

    public void OnDisable()
    {
        if (Singleton<Music>.HasInstance())
        {
            Singleton<Music>.Instance.ResumeMusic();
        }
    }

    public IEnumerator Start()
    {
        // Polls once per frame until the stage singleton exists and has a current level.
        while (!PausableSingleton<Stage>.HasInstance() || PausableSingleton<Stage>.Instance.Current == null)
        {
            yield return null;
        }

        if (Application.isEditor && Application.loadedLevelName == "LevelPause")
        {
            yield return new WaitForSeconds(1f);
            Open(Vector3.zero);
        }

        isStarted = true;
    }

    public void Open(Vector3 position)
    {
        // The layout is refreshed before opening so the panel reflects the current stage.
        UpdateLayout();
        dialogPanel.Open(position, TurnOff);
    }

    public void Close()
    {
        dialogPanel.Close(TurnOff);
    }

    void TurnOff()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.Go("SplashFSM", "Off");
        }
        if(Application.isEditor && Application.loadedLevelName == "LevelPause")
        {
            StartCoroutine(WaitAndLoadAgain());
        }
    }

    IEnumerator WaitAndLoadAgain()
    {
        yield return new WaitForSeconds(1f);
        Open(Vector3.zero);
    }

    public void UpdateLayout()
    {
        // Does nothing until both level stats and the stage exist.
        if (!Singleton<LevelStats>.HasInstance()) return;
        if (!PausableSingleton<Stage>.HasInstance()) return;

        var isHorde = PausableSingleton<Stage>.Instance.IsHorde;

        // Exactly one sub-panel is active, and only that one is refreshed.
        horde.SetActive(isHorde);
        regular.SetActive(!isHorde);

        Log.Info("GUI.Level.Pause", "isHorde: " + isHorde);
        if (isHorde)
        {
            horde.UpdateLayout();
        }
        else
        {
            regular.UpdateLayout();
        }

        var current = PausableSingleton<Stage>.Instance.Current;
        // The banner keeps its previous content while no level is current.
        if (current != null)
        {
            banner.UpdateLayout(current.TitleLoc,
                                isHorde,
                                PausableSingleton<Stage>.Instance.Difficulty,
                                PausableSingleton<Stage>.Instance.DifficultyCompleted,
                                PausableSingleton<Stage>.Instance.MaxStarsPossible);
        }
    }

    public void OnSettings()
    {
        settings.Load(this, null);
    }

    /// <summary>
    /// Hands the action to the active sub-panel's own back-to-map handling.
    /// </summary>
    public void OnBackToMap()
    {
        bool isHorde = PausableSingleton<Stage>.Instance.IsHorde;
        if (isHorde)
        {
            horde.OnBackToMap();
        }
        else
        {
            regular.OnBackToMap();
        }
    }

    public void OnRestart()
    {
        bool isHorde = PausableSingleton<Stage>.Instance.IsHorde;
        // Horde levels have no restart, so the call returns without showing a popup.
        if (isHorde) return;

        // Confirming runs Restart, while cancelling only closes the dialog popup.
        Singleton<PopupService>.Instance.ShowDialogPopup(restartPopup, Restart, DialogPopup.CloseDialog);
    }

    void Restart()
    {
        // The confirmation popup closes first. The stage restart happens only from the pause
        // dialog's close callback.
        DialogPopup.CloseDialog();
        dialogPanel.Close(TurnOffAndRestart);
    }

    void TurnOffAndRestart()
    {
        // The restart still runs when no MainGUIFSM exists; only the splash switch is skipped.
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.SplashFSM.Go("Off");
        }
        PausableSingleton<Stage>.Instance.Restart();
    }

    public void BackToMap()
    {
        DialogPopup.CloseDialog();
        // Same close sequence as Restart, but it ends by surrendering the stage.
        dialogPanel.Close(TurnOffAndSurrender);
    }

    void TurnOffAndSurrender()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.SplashFSM.Go("Off");
        }
        PausableSingleton<Stage>.Instance.Surrender();
    }

    public void OnResume()
    {
        Close();
    }
}

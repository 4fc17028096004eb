/*
 * Defeat screen controller. Go enters the panel's on state and lays it out. The layout shows
 * either the horde or the regular sub-panel, depending on whether the current stage is a horde
 * stage. When the scene named "LevelDefeat" is loaded on its own, Start waits for progress data
 * and fakes two failed objectives so the panel has content. Continue and Retry leave through the
 * off state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefeatPanel : Singleton<DefeatPanel>
{
    [SerializeField]
    private FSMStateName onState;

    [SerializeField]
    private FSMStateName offState;

    [SerializeField]
    private SceneLoad map;

    [SerializeField]
    private FSMStateName mainMenu;

    [SerializeField]
    private RegularDefeatPanel regular;

    [SerializeField]
    private HordeDefeatPanel horde;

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

    public void Go()
    {
        OnState.Go();

        UpdateLayout();
    }

    /// <summary>
    /// Runs as a coroutine, polling once per frame until GameProgress exists, has loaded, and has
    /// account data. Only then is the Stage touched.
    /// </summary>
    public IEnumerator Start()
    {
        if (Application.loadedLevelName == "LevelDefeat")
        {
            while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded || Singleton<GameProgress>.Instance.CurrentAccountData == null)
            {
                yield return null;
            }

            // The same two objectives are put on the Stage and recorded as failed in LevelStats.
            PausableSingleton<Stage>.Instance.Objectives = new List<Objective>
            {
                new Objective {Desc = ObjectiveRegistry.DefeatBoss},
                new Objective {Desc = ObjectiveRegistry.DefeatVikings}
            };
            Singleton<LevelStats>.Instance.AddFailedObjective(ObjectiveRegistry.DefeatBoss);
            Singleton<LevelStats>.Instance.AddFailedObjective(ObjectiveRegistry.DefeatVikings);

            UpdateLayout();
        }
    }

    public void UpdateLayout()
    {
        // Exactly one of the two sub-panels is active, and only that one is laid out.
        bool isHorde = PausableSingleton<Stage>.Instance.IsHorde;
        horde.SetActive(isHorde);
        regular.SetActive(!isHorde);

        if (isHorde)
        {
            horde.UpdateLayout();
        }
        else
        {
            regular.UpdateLayout();
        }
    }

    public void OnContinue()
    {
        OffState.Go();
        LevelEnd.HideAndGoToMapOrMenu();
    }

    public void OnRetry()
    {
        OffState.Go();
        // If ShowInterstitial returns false, the retry runs here directly. Otherwise it is left to
        // the callback passed to the ad call.
        if (!Singleton<AdService>.Instance.ShowInterstitial(AdLocation.DefeatRetry.ToString(), LevelEnd.HideAndRetry))
        {
            LevelEnd.HideAndRetry();
        }
    }
}

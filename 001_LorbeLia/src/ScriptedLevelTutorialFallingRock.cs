/*
 * Rock-drop tutorial. Setup hides all troll card slots and spell slots 1 and 2, leaving
 * SpellCardSlot0, and start subscribes to the ambush-viking event. The tutorial waits for that
 * event to supply the viking. While the viking lives, it is paused once it reaches column 1, and
 * gameplay is paused every frame after that. Once the viking dies, the GUI is restored, gameplay
 * resumes, and two timed messages lead to Continue.
 */
using System.Collections;
using UnityEngine;

public class ScriptedLevelTutorialFallingRock : ScriptedLevel
{
    private Viking viking;

    protected override void OnLevelSetup()
    {
        HideGUIElement(GUIElementId.TrollCardSlot0);
        HideGUIElement(GUIElementId.TrollCardSlot1);
        HideGUIElement(GUIElementId.TrollCardSlot2);
        HideGUIElement(GUIElementId.TrollCardSlot3);
        HideGUIElement(GUIElementId.TrollCardSlot4);
        HideGUIElement(GUIElementId.TrollCardSlot5);
        HideGUIElement(GUIElementId.TrollCardSlot6);
        HideGUIElement(GUIElementId.TrollCardSlot7);
        HideGUIElement(GUIElementId.SpellCardSlot1);
        HideGUIElement(GUIElementId.SpellCardSlot2);
    }

    protected override void OnLevelStarted()
    {
        // Removing before adding keeps a single subscription if the level is started more than
        // once.
        Stage.AmbushVikingSpawnedEvent -= OnAmbushVikingSpawned;
        Stage.AmbushVikingSpawnedEvent += OnAmbushVikingSpawned;
    }

    protected override void OnLevelGameplayEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
    {
        base.OnLevelGameplayEndedEvent(levelDesc, levelEndType);
        // Paired with the add in OnLevelStarted; base teardown runs first.
        Stage.AmbushVikingSpawnedEvent -= OnAmbushVikingSpawned;
    }

    private void OnAmbushVikingSpawned(Viking spawnedViking)
    {
        viking = spawnedViking;
    }

    protected override IEnumerator DoTutorial()
    {
        bool vikingPaused = false;
        ShowMessage("A sneaky Viking prepares his attack");
        
        // The field is set only by OnAmbushVikingSpawned, so this waits for that event.
        while (viking == null)
        {
            yield return null;
        }

        ShowMessage("Drop a rock on the viking");
        while (!viking.Dead)
        {
            PauseVikingIfAtColumn(viking, 1, ref vikingPaused);
            if (vikingPaused)
            {
                PauseGameplay();
            }

            yield return null;
        }

        if (vikingPaused)
        {
            ResumeUnit(viking);
        }

        ResetAllGUIElements();
        ResumeGameplay();
        ShowMessage("Blast vikings in multiple lanes");
        yield return WaitForSeconds(4f);
        ShowMessage("Defeat the remaining vikings");
        yield return WaitForSeconds(4f);
        HideMessage();
        Continue();
    }

    private Coroutine WaitForDeathAndHealBlocker(Viking viking, Troll blockingTroll)
    {
        return StartCoroutine(DoWaitForDeathAndHealBlocker(viking, blockingTroll));
    }

    /// <summary>
    /// Pauses the viking once, on the first frame the blocking troll's health is under the
    /// threshold (0.25 by default), then waits until the viking dies.
    /// </summary>
    private IEnumerator DoWaitForDeathAndHealBlocker(Viking viking, Troll blockingTroll, float pauseAtHealthPercent = 0.25f)
    {
        bool vikingPaused = false;
        while (!viking.Dead)
        {
            if (blockingTroll.HealthPercent < pauseAtHealthPercent && !vikingPaused)
            {
                PauseUnit(viking);
                vikingPaused = true;
            }

            yield return null;
        }
    }
}

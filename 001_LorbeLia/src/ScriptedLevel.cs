/*
 * Base for per-level tutorial scripts. It listens to the Stage's static level events. When
 * ShouldPlayThisScriptedLevel accepts a setup or start event, it hides the configured GUI
 * elements, calls the subclass hooks and runs the subclass's DoTutorial coroutine, marking the
 * script completed in GameProgress once that coroutine returns. Either end event tears the script
 * down once: it clears the tutorial UI, markers and interaction area, and stops this component's
 * coroutines. The protected helpers wrap Stage, GUI and singleton services, so a tutorial
 * coroutine can spawn units, show prompts, restrict input and yield on Wait* coroutines until the
 * player does the asked-for action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ScriptedLevel : PausableBehaviour
{
    /// <summary>
    /// The level this script belongs to; the default filter compares it by reference with the
    /// event's LevelDesc, and IsLevelCompleted asks GameProgress about it.
    /// </summary>
    [SerializeField] private LevelDesc LevelDesc = null;
    /// <summary>
    /// Hidden in SetupLevel before OnLevelSetup runs; they come back when EndScriptedLevel calls
    /// ResetAllGUIElements.
    /// </summary>
    [SerializeField] private GUIElementId[] hiddenGUIElementIds = null; 
    /// <summary>
    /// When true, the default filter refuses the script once GameProgress reports it completed.
    /// </summary>
    [SerializeField] protected bool viewOnce = false;

    /// <summary>
    /// Set by setup or start and cleared on teardown; it lets only the first of the two end events
    /// tear down, and skips teardown for levels this script never joined.
    /// </summary>
    private bool isScriptActive;

    /// <summary>
    /// Hooks in call order: OnLevelSetup on the setup event, OnLevelStarted on the start event,
    /// then DoTutorial as a coroutine right after OnLevelStarted.
    /// </summary>
    protected abstract void OnLevelSetup();
    protected abstract void OnLevelStarted();
    protected abstract IEnumerator DoTutorial();

    /// <summary>
    /// Maps a card's position in LevelCards to its GUI slot: indices 0 to 7 are troll slots and 8
    /// to 10 spell slots, so an IndexOf result of 9 resolves to SpellCardSlot1.
    /// </summary>
    private readonly GUIElementId[] cardSlotIndexToGUIElementIds =
    {
        GUIElementId.TrollCardSlot0,
        GUIElementId.TrollCardSlot1,
        GUIElementId.TrollCardSlot2,
        GUIElementId.TrollCardSlot3,
        GUIElementId.TrollCardSlot4,
        GUIElementId.TrollCardSlot5,
        GUIElementId.TrollCardSlot6,
        GUIElementId.TrollCardSlot7,
        GUIElementId.SpellCardSlot0,
        GUIElementId.SpellCardSlot1,
        GUIElementId.SpellCardSlot2,
    };

    protected bool IsLevelCompleted
    {
        // Level completion, which is separate from the script completion that viewOnce checks.
        get { return Singleton<GameProgress>.Instance.IsLevelCompleted(LevelDesc); }
    }

    protected virtual void Start()
    {
        // Handlers are added here and removed in OnDestroy.
        Stage.LevelStartedEvent += OnLevelStartedEvent;
        // Gameplay-ended and level-ended both go to one handler; the isScriptActive guard makes
        // the second call do nothing.
        Stage.LevelGameplayEndedEvent += OnLevelGameplayEndedEvent;
        Stage.LevelSetupEvent += OnLevelSetupEvent;
        Stage.LevelEndedEvent += OnLevelGameplayEndedEvent;
    }

    protected virtual void OnDestroy()
    {
        Stage.LevelStartedEvent -= OnLevelStartedEvent;
        Stage.LevelGameplayEndedEvent -= OnLevelGameplayEndedEvent;
        Stage.LevelSetupEvent -= OnLevelSetupEvent;
        Stage.LevelEndedEvent -= OnLevelGameplayEndedEvent;
    }

    private void OnLevelSetupEvent(LevelDesc levelDesc)
    {
        if (!ShouldPlayThisScriptedLevel(levelDesc))
        {
            return;
        }

        SetupLevel();
    }

    /// <summary>
    /// Setup and start go through this filter; teardown runs for a script that was set up or
    /// started. With viewOnce set, the script is skipped once it has been marked
    /// completed.
    /// </summary>
    protected virtual bool ShouldPlayThisScriptedLevel(LevelDesc levelDesc)
    {
        if (levelDesc != LevelDesc)
        {
            return false;
        }

        // Within this class the completion flag is set only by RunTutorial after DoTutorial
        // finishes, so a tutorial cut short by the level ending is played again.
        if (viewOnce && GameProgress.IsScriptedEventCompleted(this))
        {
            return false;
        }
 
        return true;
    }

    private void SetupLevel()
    {
        // Marked active before any hiding, so teardown restores the GUI even when only setup was
        // accepted.
        isScriptActive = true;
        for (int i = 0; i < hiddenGUIElementIds.Length; ++i)
        {
            var id = hiddenGUIElementIds[i];
            HideGUIElement(id);
        }

        OnLevelSetup();
    }

    private void OnLevelStartedEvent(LevelDesc levelDesc)
    {
        if (!ShouldPlayThisScriptedLevel(levelDesc))
        {
            return;
        }

        StartLevel();
    }

    private void StartLevel()
    {
        // Start also marks the script active, so teardown runs when only the start event was
        // accepted.
        isScriptActive = true;
        OnLevelStarted();

        // RunTutorial is started on this component, so StopAllCoroutines in EndScriptedLevel halts
        // it and the completion record is then skipped.
        StartCoroutine(RunTutorial());
    }

    private IEnumerator RunTutorial()
    {
        // Completion is recorded only if control gets past this yield.
        yield return StartPausableCoroutine(DoTutorial());

        GameProgress.SetScriptedEventCompleted(this);
    }

    protected Troll AddTroll(Grid grid, TrollDesc trollDesc)
    {
        Troll troll = Stage.Instance.AddTroll(grid, trollDesc, true);
        return troll;
    }

    protected Viking AddViking(Grid grid, VikingDesc vikingDesc)
    {
        Viking viking = Stage.Instance.AddViking(grid, vikingDesc, true);
        return viking;
    }

    protected Viking AddVikingToRow(int y, VikingDesc vikingDesc, ItemDesc itemDesc = null)
    {
        // Spawns in the cell that Field.OffScreenRight returns for row y, with an optional item.
        Grid offscreenGrid = Stage.Instance.Field.OffScreenRight(y);
        Viking viking = Stage.Instance.AddViking(offscreenGrid, vikingDesc, itemDesc, true);
        return viking;
    }

    protected void AddFood(int count)
    {
        // Each iteration asks AddFoodRandom for one tutorial food between grids (3,1) and (6,4); a
        // count of zero or less adds nothing.
        for (int i = 0; i < count; ++i)
        {
            Singleton<PickableService>.Instance.AddFoodRandom(new Grid(3, 1), new Grid(6, 4),
               Constants.Instance.PickableFoodTutorial);
        }
    }

    protected Pickable AddFood(Grid grid)
    {
        return Singleton<PickableService>.Instance.AddPickable(grid, Constants.Instance.PickableFoodTutorial);
    }

    protected void ShowMessage(string key, MessagePosition messagePosition = MessagePosition.Bottom)
    {
        // The message FSM is switched on before the panel shows the text; HideMessage switches it
        // off, then hides the panel.
        Singleton<MainGUIFSM>.Instance.MessageFSM.Go("On");
        Singleton<MessagePanel>.Instance.Show(key, messagePosition);
    }

    protected void HideMessage()
    {
        Singleton<MainGUIFSM>.Instance.MessageFSM.Go("Off");
        Singleton<MessagePanel>.Instance.Hide();
    }

    protected int GetTrollCount(TrollDesc trollDesc)
    {
        return Stage.Instance.GetTrollCount(trollDesc);
    }

    protected void ShowGUIElement(GUIElementId buttonId)
    {
        TutorialPanel.ShowGUIElement(buttonId);
    }

    protected void HideGUIElement(GUIElementId buttonId)
    {
        //Ugly workaround, when exiting the game we destroy some instances before level ends.
        if (!Singleton<TutorialPanel>.HasInstance())
        {
            Log.ErrorNullRef("ScriptedLevel", "TutorialPanel", this);
            return;
        }

        TutorialPanel.HideGUIElement(buttonId);
    }

    /// <summary>
    /// Hides all eleven troll and spell slots; ResetAllCardSlots shows the same eleven again.
    /// </summary>
    protected void HideAllCardSlots()
    {
        foreach (var elementId in cardSlotIndexToGUIElementIds)
        {
            TutorialPanel.HideGUIElement(elementId);
        }
    }

    protected void ResetAllCardSlots()
    {
        foreach (var elementId in cardSlotIndexToGUIElementIds)
        {
            TutorialPanel.ShowGUIElement(elementId);
        }
    }

    protected void HighlightGUIElement(GUIElementId buttonId)
    {
        Singleton<TutorialPanel>.Instance.HighlightGUIElement(buttonId);
    }

    protected void HideCardSlot(Desc unitDesc)
    {
        // A negative index, or one of 11 or more, falls to the else branch and logs an error
        // instead of touching the GUI.
        int index = Singleton<LevelCards>.Instance.IndexOf(unitDesc);
        if (0 <= index && index < cardSlotIndexToGUIElementIds.Length)
        {
            HideGUIElement(cardSlotIndexToGUIElementIds[index]);
        }
        else
        {
            Log.Error("ScriptedLevel", ErrorCode.NullRef, "Cannot find a card slot containing " + unitDesc + ".", this);
        }
    }

    protected void ShowAndHighlightCardSlot(Desc unitDesc)
    {
        // The slot is only passed to HighlightGUIElement; no separate show call is made here.
        int index = Singleton<LevelCards>.Instance.IndexOf(unitDesc);
        if (0 <= index && index < cardSlotIndexToGUIElementIds.Length)
        { 
            HighlightGUIElement(cardSlotIndexToGUIElementIds[index]);
        }
        else
        {
            Log.Error("ScriptedLevel", ErrorCode.NullRef, "Cannot find a card slot containing " + unitDesc + ".", this);
        }
    }

    protected void ShowCardSlot(Desc unitDesc)
    {
        int index = Singleton<LevelCards>.Instance.IndexOf(unitDesc);
        if (0 <= index && index < cardSlotIndexToGUIElementIds.Length)
        {
            ShowGUIElement(cardSlotIndexToGUIElementIds[index]);
        }
        else
        {
            Log.Error("ScriptedLevel", ErrorCode.NullRef, "Cannot find a card slot containing " + unitDesc + ".", this);
        }
    }

    protected void HighlightUnit(Unit unit)
    {
        // Dead units are skipped; live ones get OnHighlighted(true) through Unity's SendMessage,
        // which calls that method on the components of the unit's GameObject.
        if (unit.Dead)
        {
            return;
        }

        unit.SendMessage("OnHighlighted", true);
    }

    protected void ResetUnitHighlight(Unit unit)
    {
        if (unit.Dead)
        {
            return;
        }

        unit.SendMessage("OnHighlighted", false);
    }

    protected void ResetAllGUIElements()
    {
        Singleton<TutorialPanel>.Instance.ShowAllGUIElements();
    }

    protected void ResumeGameplay()
    {
        Stage.Instance.ResumeGameplay();
    }

    protected void PauseGameplay()
    {
        Stage.Instance.PauseGameplay();
    }

    protected void PauseTimer()
    {
        Stage.Instance.PauseTimer();
    }

    protected void ResumeTimer()
    {
        Stage.Instance.ResumeTimer();
    }

    protected Coroutine WaitForTrollSelected(TrollDesc trollDesc)
    {
        // Returns the started Coroutine, so a tutorial can yield on it until the player selects a
        // card whose Desc.Troll matches.
        return StartCoroutine(DoWaitForTrollSelected(trollDesc));
    }

    private IEnumerator DoWaitForTrollSelected(TrollDesc trollDesc)
    {
        // Polls the troll slot panel once per frame with no timeout; the loop ends only when a
        // matching card is selected.
        while (true)
        {
            Card selectedCard = MainGuiConnect.Instance.TrollSlotPanel.SelectedCard;
            if (selectedCard != null && selectedCard.Desc.Troll == trollDesc)
            {
                break;
            }

            yield return null;
        }
    } 

    protected Coroutine WaitForSeconds(float seconds)
    {
        return StartCoroutine(DoWaitForSeconds(seconds));
    }

    protected Coroutine WaitForDeath(Unit unit)
    {
        return StartCoroutine(DoWaitForDeath(unit));
    }

    private IEnumerator DoWaitForDeath(Unit unit)
    {
        // Checks Dead once per frame; it finishes at once for a unit that is already dead.
        while (!unit.Dead)
        {
            yield return null;
        }
    }

    protected override IEnumerator DoWaitForSeconds(float seconds)
    {
        // Counts down with Time.deltaTime, which follows Time.timeScale. A value of 0 or less
        // finishes without waiting a frame; 3 seconds at 60 fps takes about 180 frames.
        while (seconds > 0)
        {
            seconds -= Time.deltaTime;
            yield return null;
        }
    }

    protected virtual void OnLevelGameplayEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
    {
        if (!isScriptActive)
        {
            return;
        }

        EndScriptedLevel();
        isScriptActive = false;
    }

    private void EndScriptedLevel()
    {
        // TutorialPanel may already be gone while the game is exiting, so Clear is guarded; the
        // calls after it use the singletons directly.
        if (Singleton<TutorialPanel>.HasInstance())
        {
            Singleton<TutorialPanel>.Instance.Clear();
        }

        HideMessage();
        ResetAllGUIElements();
        ClearInteractionArea();
        HideMarkers();
        // Stops every coroutine started on this component, including RunTutorial and the Wait*
        // helpers started with StartCoroutine.
        StopAllCoroutines();
    }

    private static void HideMarkers()
    {
        Singleton<TutorialTargetingMarker>.Instance.Hide();
        Singleton<AreaTargetingMarker>.Instance.Hide();
        Singleton<PickableTargetingMarker>.Instance.Hide();
        Singleton<SpellTargetingMarker>.Instance.Hide();
        Singleton<SquareTargetingMarker>.Instance.Hide();
    }

    protected void BlockInteractionArea()
    {
        Singleton<TutorialPanel>.Instance.BlockInteractionArea();
    }

    protected void LimitInteractionArea(Grid grid)
    {
        // Shows a grid marker on one cell; the tutorials use it to steer a placement or drag to
        // that cell before waiting for the result.
        Singleton<TutorialPanel>.Instance.ShowGridMarker(grid, true);
    }

    protected void ClearInteractionArea()
    {
        Singleton<TutorialPanel>.Instance.HideInteractionArea();
    }

    protected void ResumeUnit(Unit unit)
    {
        // Restores speed factor 1 after PauseUnit; it checks only for null, not for Dead.
        if (unit != null)
        {
            unit.SpeedFactor = 1f;
        }
    }

    protected void PauseUnit(Unit unit)
    {
        if (unit.Dead)
        {
            return;
        }

        unit.SpeedFactor = 0f;
    }

    protected void Win()
    {
        // Only raises Stage's ScriptedWin flag; Continue below likewise only sets
        // FinishScriptedSpawnBlock.
        Stage.Instance.ScriptedWin = true;
    }

    protected static bool IsTrollInLane(UnitDesc trollDesc, int row)
    {
        // True when any troll of that desc is in the given row, at any column.
        return Stage.Instance.Registry.GetUnits(UnitSide.Trolls).FindAny((Unit troll) => troll.Desc == trollDesc && troll.Grid.y == row);
    }

    protected static bool IsTrollBeforeGrid(UnitDesc trollDesc, Grid grid)
    {
        // Same row, at or left of grid.x: for grid (5,2), a troll at (3,2) or (5,2) counts and one
        // at (6,2) does not.
        return Stage.Instance.Registry.GetUnits(UnitSide.Trolls).FindAny((Unit troll) => troll.Desc == trollDesc && troll.Grid.x <= grid.x && troll.Grid.y == grid.y);
    }

    protected static bool IsTrollInGrid(UnitDesc trollDesc, Grid grid)
    {
        return Stage.Instance.Registry.GetUnits(UnitSide.Trolls).FindAny((Unit troll) => troll.Desc == trollDesc && troll.Grid.Equals(grid));
    }

    protected static bool IsTrollInGrid(int x, int y)
    {
        // Matches a troll of any desc on cell (x, y).
        return Stage.Instance.Registry.GetUnits(UnitSide.Trolls).FindAny((Unit troll) => troll.Grid.x == x && troll.Grid.y == y);
    }

    protected void PauseVikingIfAtColumn(Viking viking, int gridX, ref bool vikingPaused)
    {
        // Pauses once. With gridX 7, a viking at x 8 is left alone; one at x 7 or less is paused
        // and the caller's flag becomes true, which stops later calls from acting.
        if (viking.Grid.x > gridX || vikingPaused)
        {
            return;
        }

        PauseUnit(viking);
        vikingPaused = true;
    }

    protected void Continue()
    {
        Stage.Instance.FinishScriptedSpawnBlock = true;
    }

    protected Coroutine WaitForTrollBeforePlacedInGrid(TrollDesc trollDesc, Grid grid)
    {
        return StartCoroutine(DoWaitForTrollBeforeGrid(trollDesc, grid));
    }

    protected Coroutine WaitForTrollCountToBePlaced(TrollDesc trollDesc, int count, float delayInSeconds = 0)
    {
        return StartCoroutine(DoWaitForTrollCountToBePlaced(trollDesc, count, delayInSeconds));
    }

    protected Coroutine WaitForTrollBeforePlacedInLane(TrollDesc trollDesc, int lane, float delayInSeconds = 0)
    {
        return StartCoroutine(DoWaitForTrollToBePlacedInLane(trollDesc, lane, delayInSeconds));
    }

    protected Grid GetFirstGridInLane(int lane)
    {
        // Scans columns 1 to 9 of the lane and returns the first cell with no troll; if all nine
        // are taken, it returns default(Grid).
        for (int x = 1; x < 10; ++x)
        {
            if (!IsTrollInGrid(x, lane))
            {
                return new Grid(x, lane);
            }
        }

        return default(Grid);
    }

    private IEnumerator DoWaitForTrollToBePlacedInLane(TrollDesc trollDesc, int lane, float delayInSeconds = 0)
    {
        // The delay runs first, so the lane check below sees the state after the wait.
        if (delayInSeconds > 0f)
        {
            yield return WaitForSeconds(delayInSeconds);
        }

        if (IsTrollInLane(trollDesc, lane))
        {
            yield break;
        }

        // Waits without any prompt until Stage allows placing this troll.
        if (!Stage.Instance.CanPlaceTroll(trollDesc))
        {
            while (!Stage.Instance.CanPlaceTroll(trollDesc))
            {
                yield return null;
            }
        }

        ShowMessage("Select a " + trollDesc.Name);
        ShowAndHighlightCardSlot(trollDesc);
        // Input is blocked and gameplay paused while the player picks the card; the allowed area
        // is narrowed only after the selection.
        BlockInteractionArea();
        PauseGameplay();
        yield return WaitForTrollSelected(trollDesc);
        // Computed after selection, so it reflects trolls placed up to then: with trolls at (1,2)
        // and (2,2), lane 2 gives (3,2).
        Grid gridAfter = GetFirstGridInLane(lane);
        LimitInteractionArea(gridAfter);

        ShowMessage("Place a " + trollDesc.Name);
        // A troll of this desc at any column left of the target in this lane also ends the wait.
        while (!IsTrollBeforeGrid(trollDesc, gridAfter))
        {
            yield return null;
        }

        ResumeGameplay();
        ClearInteractionArea();
        ShowCardSlot(trollDesc);
        HideMessage();
    }

    /// <summary>
    /// Unlike the lane and grid variants, this one neither pauses gameplay nor blocks or limits the
    /// interaction area. With count 2 and one already placed, it waits for one more.
    /// </summary>
    private IEnumerator DoWaitForTrollCountToBePlaced(TrollDesc trollDesc, int count, float delayInSeconds)
    {
        if (delayInSeconds > 0f)
        {
            yield return WaitForSeconds(delayInSeconds);
        }

        int currentCount = Stage.Instance.GetTrollCount(trollDesc);
        if (currentCount >= count)
        {
            yield break;
        }

        if (!Stage.Instance.CanPlaceTroll(trollDesc))
        {
            while (!Stage.Instance.CanPlaceTroll(trollDesc))
            {
                yield return null;
            }
        }

        ShowMessage("Select a " + trollDesc.Name);
        ShowAndHighlightCardSlot(trollDesc);
        yield return WaitForTrollSelected(trollDesc);

        ShowMessage("Place a " + trollDesc.Name);
        currentCount = Stage.Instance.GetTrollCount(trollDesc);
        while (currentCount < count)
        {
            yield return null;
            currentCount = Stage.Instance.GetTrollCount(trollDesc);
        }
    }

    protected Coroutine WaitForDialogue(DialogueDesc dialogueDesc)
    {
        // Any tutorial message is hidden before the dialogue starts.
        HideMessage();
        return StartCoroutine(DoWaitforDialogue(dialogueDesc));
    }

    private IEnumerator DoWaitforDialogue(DialogueDesc dialogueDesc)
    {
        // Gameplay stays paused for the whole DialoguePanel.Play coroutine and resumes after it
        // returns.
        PauseGameplay();

        yield return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(dialogueDesc));

        ResumeGameplay();
    }

    /// <summary>
    /// Grid version of the lane helper: the target is the given cell instead of the lane's first
    /// free cell, and at the end input is blocked again instead of the area being cleared.
    /// </summary>
    private IEnumerator DoWaitForTrollBeforeGrid(TrollDesc trollDesc, Grid grid)
    {
        if (IsTrollBeforeGrid(trollDesc, grid))
        {
            yield break;
        }

        if (!Stage.Instance.CanPlaceTroll(trollDesc))
        {
            while (!Stage.Instance.CanPlaceTroll(trollDesc))
            {
                yield return null;
            }
        }

        ShowMessage("Select a " + trollDesc.Name);
        ShowAndHighlightCardSlot(trollDesc);
        BlockInteractionArea();
        PauseGameplay();
        yield return WaitForTrollSelected(trollDesc);
        LimitInteractionArea(grid);

        ShowMessage("Place a " + trollDesc.Name);
        while (!IsTrollBeforeGrid(trollDesc, grid))
        {
            yield return null;
        }

        ResumeGameplay();
        BlockInteractionArea();
        ShowCardSlot(trollDesc);
        HideMessage();
    }

    /// <summary>
    /// Toggles the AI ability flag on live units only; EnableAbilities below is the counterpart.
    /// </summary>
    protected void DisableAbilities(Unit unit)
    {
        if (!unit.Dead)
        {
            unit.AI.AbilityDisabled = true;
        }
    }

    protected void EnableAbilities(Unit unit)
    {
        if (!unit.Dead)
        {
            unit.AI.AbilityDisabled = false;
        }
    }

    protected void ResetCooldown(TrollDesc trollDesc)
    {
        Stage.Instance.ResetTrollRechargeProgress(trollDesc);
    }

    static protected void EnsureHealthPercent(Unit unit, float healthPercent)
    {
        if (unit.Dead)
        {
            return;
        }

        // Only raises health to the floor: with 0.25, a unit at 0.1 goes to 0.25 and one at 0.6
        // keeps 0.6.
        if (unit.HealthPercent < healthPercent)
        {
            unit.HealthPercent = healthPercent;
        }
    }
}

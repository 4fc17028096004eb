/*
 * Fighter tutorial. Setup puts Buster at (7,1) and hides TrollCardSlot0. A first viking comes from
 * row 2, and the player must drag Buster into that row; the viking is held once it reaches column
 * 7. A second viking in row 3 forces a drag to (2,3) when it comes near, with Buster's health kept
 * at 25% or more during that phase. The level is won two seconds after the second viking dies.
 */
using System.Collections;

public class ScriptedLevelTutorialFighter : ScriptedLevel
{

    private Troll buster;
    private Grid busterStart;
    private Grid busterSecondMoveGrid = new Grid(2,3);
    private Viking viking2;
    [UnityEngine.SerializeField] private VikingDesc vikingDesc = null;

    protected override void OnLevelStarted()
    {
    }

    protected override void OnLevelSetup()
    {
        HideGUIElement(GUIElementId.TrollCardSlot0);

        busterStart = new Grid(7, 1);
        buster = AddTroll(busterStart, TrollRegistry.TrollFighter);
    }

    protected override IEnumerator DoTutorial()
    {
        BlockInteractionArea();
        Viking viking1 = AddVikingToRow(2, vikingDesc);
        ShowMessage("A viking attacks");
        yield return WaitForSeconds(3f);
        ShowMessage("Drag Buster to intercept");
        Grid busterFirstMoveGrid = new Grid(7, 2);
        LimitInteractionArea(busterFirstMoveGrid);
        HighlightUnit(buster);
        bool viking1Paused = false;

        while (!IsTrollInLane(TrollRegistry.TrollFighter, 2))
        {
            // The marker retargets each frame: Buster's start cell while nothing is selected, the
            // destination once a troll is selected.
            Singleton<TutorialTargetingMarker>.Instance.PointAt(MainGuiConnect.Instance.SelectedTroll == null ? busterStart : busterFirstMoveGrid, true);

            PauseVikingIfAtColumn(viking1, 7, ref viking1Paused);
            yield return null;
        }

        Singleton<TutorialTargetingMarker>.Instance.Hide();
        ResetUnitHighlight(buster);
        DisableAbilities(buster);
        ResumeUnit(viking1);
        BlockInteractionArea();
        yield return WaitForSeconds(3f);
        HideMessage();
        yield return WaitForDeath(viking1);
        ResetUnitHighlight(buster);
        EnableAbilities(buster);
        ClearInteractionArea();
        ShowMessage("Buster heals when resting");
        yield return WaitForSeconds(3f);
        viking2 = AddVikingToRow(3, vikingDesc);
        
        while (!viking2.Dead)
        {
            EnsureHealthPercent(buster, 0.25f);
            // With busterSecondMoveGrid at x 2, the forced step begins once the viking is at x 3
            // or less; that step returns only after the viking dies, so the loop then ends.
            if (viking2.Grid.x <= busterSecondMoveGrid.x + 1)
            {
                yield return StartCoroutine(ForcePlayerToKillSecondViking());
            }

            yield return null;
        }

        yield return WaitForSeconds(2f);
        Win();
    }

    private IEnumerator ForcePlayerToKillSecondViking()
    {
        ShowMessage("Drag Buster to intercept");
        HighlightUnit(buster);
        PauseUnit(viking2);
        LimitInteractionArea(busterSecondMoveGrid);
        // Also exits if the viking dies before Buster is on the exact cell.
        while (!IsTrollInGrid(TrollRegistry.TrollFighter, busterSecondMoveGrid) && !viking2.Dead)
        {
            EnsureHealthPercent(buster, 0.25f);
            yield return null;
        }

        ResumeUnit(viking2);
        BlockInteractionArea();
        ResetUnitHighlight(buster);
        while (!viking2.Dead)
        {
            EnsureHealthPercent(buster, 0.25f);
            yield return null;
        }
    }
}

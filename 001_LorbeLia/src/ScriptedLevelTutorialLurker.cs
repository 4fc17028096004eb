/*
 * Tutorial for Shy. Setup resets the Lurker's recharge, and start hides every card slot and the
 * sell button. The tutorial spawns an armored viking in row 3 and pauses it at column 9 until a
 * Lurker is placed, with interaction limited to (6,3). It then releases the viking and waits for
 * its death before restoring the GUI and calling Continue.
 */
using System.Collections;

public class ScriptedLevelTutorialLurker : ScriptedLevel
{
    [UnityEngine.SerializeField] private VikingDesc vikingDesc = null;

    protected override void OnLevelSetup()
    {
        ResetCooldown(TrollRegistry.TrollLurker);
    }

    protected override void OnLevelStarted()
    {
        HideAllCardSlots();
        HideGUIElement(GUIElementId.SellButton);
    }

    protected override IEnumerator DoTutorial()
    {
        ShowMessage("An armored viking attacks");
        Viking viking = AddVikingToRow(3, vikingDesc);
        // Spawned off-screen in row 3; it is paused on the first frame its column is 9 or less.
        while (viking.Grid.x > 9)
        {
            yield return null;
        }

        PauseUnit(viking);
        ShowMessage("Place Shy in front of the viking");
        ShowAndHighlightCardSlot(TrollRegistry.TrollLurker);
        LimitInteractionArea(new Grid(6, 3));

        // A Lurker placed anywhere ends the wait; only the limited area steers it to (6,3).
        while (GetTrollCount(TrollRegistry.TrollLurker) == 0)
        {
            yield return null;
        }

        ShowCardSlot(TrollRegistry.TrollLurker);
        ResumeUnit(viking);
        ShowMessage("Shy will pull the viking to his doom");
        BlockInteractionArea();
        yield return WaitForSeconds(6f);
        ShowMessage("It takes some time to dig a hole");
        while (!viking.Dead)
        {
            yield return null;
        }

        ShowGUIElement(GUIElementId.SellButton);
        yield return WaitForSeconds(2f);
        ShowMessage("Defeat the remaining vikings");
        yield return WaitForSeconds(1f);
        ClearInteractionArea();
        ResetAllGUIElements();
        yield return WaitForSeconds(4f);
        HideMessage();
        Continue();
    }
}

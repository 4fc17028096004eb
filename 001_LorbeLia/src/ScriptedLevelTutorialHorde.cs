/*
 * Fury tutorial for the Forest_Horde stage. It waits for the first HordePower gain and explains
 * it. It then waits until a power level index is at least 0 and four or more vikings are present,
 * and highlights the HordePower element. Once the index drops below zero again, it shows a closing
 * message.
 */
using System.Collections;
using System.Collections.Generic;

public class ScriptedLevelTutorialHorde : ScriptedLevel
{
    protected override void Start()
    {
        base.Start();
    }

    protected override bool ShouldPlayThisScriptedLevel(LevelDesc levelDesc)
    {
        // Replaces the base filter: it ignores this script's LevelDesc and viewOnce and accepts
        // any level of this stage while Round is 0 or less.
        if (levelDesc.Stage != StageRegistry.Forest_Horde)
        {
            return false;
        }

        return Stage.Instance.Round <= 0;
    }

    protected override void OnLevelSetup()
    {
    }

    protected override void OnLevelStarted()
    {
    }

    protected override IEnumerator DoTutorial()
    {
        while (HordeStage.HordePower.Value <= 0)
        {
            yield return null;
        }

        ShowMessage("Defeating vikings increases Fury");
        yield return WaitForSeconds(20f);
        HideMessage();

        while (Singleton<HordeStage>.Instance.CurrentHordePowerLevelIndex < 0 ||
            Stage.Instance.Registry.GetCount<Viking>() < 4)
        {
            yield return null;
        }

        HighlightGUIElement(GUIElementId.HordePower);
        ShowMessage("Use Fury to freeze all the vikings");
        while (Singleton<HordeStage>.Instance.CurrentHordePowerLevelIndex >= 0)
        {
            yield return null;
        }

        ResetAllGUIElements();
        HideMessage();
        ShowMessage("More Fury provides stronger spells");
        yield return WaitForSeconds(10f);
        HideMessage();
    }
}

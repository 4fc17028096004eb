/*
 * Healer tutorial. It finds the Doc and petrified Punk trolls already on the stage and pauses the
 * level timer. The player must select Doc, then heal Punk until Punk's hit points rise, after
 * which the timer resumes. Whether or not both trolls were found, all card slots are shown again
 * and Continue is called.
 */
using System.Collections;
using System.Collections.Generic;

public class ScriptedLevelTutorialDoc : ScriptedLevel
{
    private Troll doc;
    private Troll punk;

    protected override void OnLevelSetup()
    {
    }

    protected override void OnLevelStarted()
    {
        HideAllCardSlots();
    }

    protected override IEnumerator DoTutorial()
    {
        // If several trolls share a desc, the last one enumerated is kept.
        var trolls = Stage.Instance.Registry.GetUnits<Troll>();
        foreach (var troll in trolls)
        {
            if (troll.Desc == TrollRegistry.TrollShamanHealer)
            {
                doc = troll;
            }

            if (troll.Desc == TrollRegistry.TrollPetrifiedSlingshot)
            {
                punk = troll;

            }
        }

        if (doc != null && punk != null)
        {
            PauseTimer();
            ShowMessage("Select Doc");
            LimitInteractionArea(doc.Grid);
            HighlightUnit(doc);
            while (MainGuiConnect.Instance.SelectedTroll != doc)
            {
                yield return null;
            }

            ResetUnitHighlight(doc);
            ShowMessage("Heal petrified Punk with Doc");
            LimitInteractionArea(punk.Grid);
            HighlightUnit(punk);
            // Healing is detected as any rise above the hit points at this moment; a drop keeps
            // the loop waiting.
            int initialHitPoints = punk.HitPoints;
            while (punk.HitPoints <= initialHitPoints)
            {
                yield return null;
            }

            ResetUnitHighlight(punk);
            ClearInteractionArea();
            ResumeTimer();
            ShowMessage("Continue healing Punk and defeat the vikings");
            yield return WaitForSeconds(6f);
            HideMessage();
        }
        else
        {
            Log.ErrorNullRef("Tutorial", "doc or punk", this);
        }

        ResetAllCardSlots();
        Continue();
    }
}

/*
 * Represents one side of the dialogue panel. Show renders the bubble's unit in the character view
 * facing away from this side, sets the label from the localized text key, activates the side and
 * can replay the slide-in tween. Hide deactivates the side and clears the displayed unit.
 */
using System;

using UnityEngine;

[Serializable]
public class DialoguePanelSide
{
    [SerializeField]
    private GameObject parent;

    public CharacterGUI CharacterGUI { get { return characterGUI; } set { characterGUI = value; } }

    public GameObject Parent { get { return parent; } set { parent = value; } }

    [SerializeField]
    private CharacterGUI characterGUI;

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private Facing facing;

    [SerializeField]
    private UITweener positionTween;

    public Facing Facing
    {
        get
        {
            return facing;
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(Parent, false);
        // Clearing CurrentPrefabDesc makes the next ShowUnit instantiate the unit again, even if
        // it is the same one.
        CharacterGUI.CurrentPrefabDesc = null;
    }

    public void Show(DialogueBubble bubble, string textKey, bool animate)
    {
        if (bubble.UnitDesc != null)
        {
            ShowUnit(bubble.UnitDesc, characterGUI);
        }
        else
        {
            Log.ErrorNullRef("Dialogue", "UnitDesc", Parent);
        }

        if (!string.IsNullOrEmpty(textKey))
        {
            textLabel.text = textKey.Get();
        }
        else
        {
            Log.ErrorNullRef("Dialogue", textKey, Parent);
        }

        ActiveInStates.SetActive(Parent, true);

        if (animate)
        {
            // Reset first so the tween replays from its start even if it already finished.
            positionTween.ResetToBeginning();
            positionTween.PlayForward();
        }
    }

    private void ShowUnit(UnitDesc unitDesc, CharacterGUI model)
    {
        var settings = unitDesc.DialogSettings;
        // The character faces inward: a Left side shows the unit facing right, and any other side
        // shows it facing left.
        settings.Facing = facing == Facing.Left ? Facing.Right : Facing.Left;
        model.Settings = settings;

        // Instantiation is skipped when CurrentPrefabDesc already equals this unit, so consecutive
        // bubbles from one speaker reuse the shown model.
        if(CharacterGUI.CurrentPrefabDesc != unitDesc)
        {
            AssetHelper.InstantiateUnscriptedForGUI(unitDesc, settings.Facing, model, settings.ShowShadow);
            CharacterGUI.UpdateLayout();
        }
    }
}

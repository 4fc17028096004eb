/*
 * Drives the pause screen. UpdateLayout relabels the surrender button for the current stage type
 * and refreshes the objectives list, and OnBackToMap asks for confirmation before leaving.
 */
using UnityEngine;

[System.Serializable]
public class RegularPausePanel
    {
    [SerializeField]
    GameObject content;
    public GameObject Content { get { return content; } set { content = value; } }

    [SerializeField]
    LevelObjectivesGUI objectives;
    public LevelObjectivesGUI Objectives { get { return objectives; } set { objectives = value; } }

    [SerializeField]
    PopupDescriptor backToMapPopup;

    [SerializeField]
    UILocalize surrenderButton;

    public void SetActive(bool isActive)
    {
        NGUITools.SetActive(Content, isActive);
    }

    public void UpdateLayout()
    {
        // Tutorial stages label the button with the Menu key and all others with Map. With no
        // Stage the Map key is used.
        if (Stage.HasInstance() && Stage.Instance.Current.StageType == StageDesc.Type.Tutorial)
        {
            surrenderButton.key = "Menu";
        }
        else
        {
            surrenderButton.key = "Map";
        }

        // Sending OnLocalize makes the component apply the text for the key just set.
        surrenderButton.SendMessage("OnLocalize");

        Objectives.UpdateLayout(Stage.Instance.ObjectiveDescs);
    }


    public void OnBackToMap()
    {
        // The popup receives PausePanel's BackToMap and DialogPopup.CloseDialog as its two
        // actions.
        PopupService.Instance.ShowDialogPopup(backToMapPopup, Singleton<PausePanel>.Instance.BackToMap, DialogPopup.CloseDialog);
    }

}

/*
 * Labels the button surrender or forfeit by the current stage type and surrenders the stage when
 * it is clicked.
 */
using LorbeLia;
using UnityEngine;

public class SurrenderButton : MonoBehaviour
{
    [SerializeField] private UILabel buttonLabel;
    [SerializeField] private string surrenderLocaleId;
    [SerializeField] private string forfeitLocaleId;

    public void OnEnable()
    {
        // Relabels on every enable so the text matches the stage that is current at each
        // activation.
        OnLocalize();
    }

    public void OnLocalize()
    {
        if (PausableSingleton<Stage>.Instance.Level.Stage.StageType == StageDesc.Type.Multiplayer)
        {
            buttonLabel.text = Localization.Get(forfeitLocaleId);
        }
        else
        {
            buttonLabel.text = Localization.Get(surrenderLocaleId);
        }
    }

    public void OnClick()
    {
        PausableSingleton<Stage>.Instance.Surrender();
    }
}

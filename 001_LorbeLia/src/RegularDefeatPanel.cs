/*
 * Fills the defeat screen. UpdateLayout first writes a localized tip, then rebuilds the objectives
 * label with one colored line per stage objective. Each line's color comes from its outcome, and a
 * failure recorded in LevelStats takes precedence over completion. The panel holds only serialized
 * references and is shown or hidden through SetActive.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class RegularDefeatPanel
{
    [SerializeField]
    GameObject content;
    public void SetActive(bool isActive)
    {
        NGUITools.SetActive(content, isActive);
    }

    [SerializeField]
    UILabel objectivesLabel;
    [SerializeField]
    Color objectivesFailedColor = Color.red;
    [SerializeField]
    Color objectivesCompletedColor = Color.green;
    [SerializeField]
    Color objectivesColor = Color.black;

    // Tips
    [SerializeField]
    UILabel tipLabel;
    [SerializeField]
    Color tipColor = Color.black;

    private void UpdateTip()
    {
        // Without a TipService the label keeps the text it already had. The localized Tip.Format
        // string serves as the format, and the generated tip is its single argument.
        if(Singleton<TipService>.HasInstance())
        {
            tipLabel.text = string.Format("Tip.Format".Get(), Singleton<TipService>.Instance.GenerateTipLoc());
            tipLabel.color = tipColor;
        }
    }
    public void UpdateLayout()
    {
        UpdateTip();
        UpdateObjectives();
    }

    private void UpdateObjectives()
    {
        // With no Stage the label is left unchanged. A Stage whose objective list is null clears
        // the label to empty text instead.
        if (!Stage.HasInstance())
            return;
        List<Objective> objectives = Stage.Instance.Objectives;
        StringBuilder sb = new StringBuilder();
        if (objectives != null)
        {
            for(int i = 0, imax = objectives.Count; i < imax; i++)
            {
                Objective objective = objectives[i];
                // An objective listed as failed gets the failed color even if it is also marked
                // completed.
                if (LevelStats.Instance.FailedObjectives.Contains(objective.Desc))
                {
                    sb.Append(objectivesFailedColor.ToNGUIHex());
                }
                else if (objective.Completed)
                {
                    Log.Info("GUI.Defeat", "objective is is completed", objective.Desc);
                    sb.Append(objectivesCompletedColor.ToNGUIHex());
                }
                else
                {
                    Log.Info("GUI.Defeat", "objective is not completed or failed. it just is", objective.Desc);
                    sb.Append(objectivesColor.ToNGUIHex());
                }
                sb.Append(objective.Desc.DescriptionLoc);
                // Newlines go only between entries. With three objectives, breaks follow entries 0
                // and 1, so the text never ends with a blank line.
                if(i < imax - 1)
                {
                    sb.AppendLine();
                }
            }
        }
        objectivesLabel.text = sb.ToString();
    }
}

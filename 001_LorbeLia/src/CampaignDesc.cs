/*
 * Campaign asset holding ordered main and challenge stages, plus links to the next and previous
 * campaigns. UpdateStages sets each stage's Campaign to this campaign and each level's Stage to
 * its stage. The navigation helpers walk Stages and cross into the next campaign at the end.
 */
using System;
using UnityEngine;

[Serializable]
public class CampaignDesc : Desc
{
    public string Title;
    public bool HasMap;
    public StageDesc[] Stages;
    public StageDesc[] ChallengeStages;
    [SerializeField]
    private CampaignDesc nextCampaign;
    [SerializeField]
    private CampaignDesc previousCampaign;
    public string EndCutscene;

    public CampaignDesc NextCampaign
    {
        get { return nextCampaign; }
    }

    public bool HasPreviousCampaign
    {
        get { return previousCampaign != null; }
    }

    public void UpdateStages()
    {
        for (var i = 0; i < Stages.Length; ++i)
        {
            UpdateStage(Stages[i]);
        }
        for (var i = 0; i < ChallengeStages.Length; ++i)
        {
            UpdateStage(ChallengeStages[i]);
        }
    }

    /// <summary>
    /// A null stage or null level is logged and skipped rather than thrown on, so one bad entry
    /// does not stop the rest from being linked.
    /// </summary>
    private void UpdateStage(StageDesc stage)
    {
        if (stage == null)
        {
            Log.Error(Log.Category.Game, ErrorCode.NullReference, this + " has a null stage in Stages.", "CampaignDesc.Stages");
        }
        else
        {
            stage.Campaign = this;
            foreach (var level in stage.Levels)
            {
                if (level != null)
                {
                    level.Stage = stage;
                }
                else
                {
                    Log.Error(Log.Category.Game, ErrorCode.NullReference, this + " has a null level in " + stage, "CampaignDesc.Stages");
                }
            }
        }
    }

    /// <summary>
    /// Searches only Stages, not ChallengeStages. Example with three stages: index 0 or 1 returns
    /// the following stage. Index 2 returns the next campaign's first stage, or null if there is no
    /// next campaign or it has no stages. An unknown stage gives null.
    /// </summary>
    public StageDesc GetNextStage(StageDesc stage)
    {
        var index = GetIndexOfStage(stage);
        if (index < 0) return null;
        else if (Stages != null && index < Stages.Length - 1)
        {
            return Stages[index + 1];
        }
        else if (nextCampaign == null || nextCampaign.Stages == null || nextCampaign.Stages.Length == 0)
        {
            return null;
        }
        else
        {
            return nextCampaign.Stages[0];
        }
    }

    /// <summary>
    /// Never crosses into the previous campaign: both the first stage and a stage not found in
    /// Stages give null.
    /// </summary>
    public StageDesc GetPrevStage(StageDesc stage)
    {
        var index = GetIndexOfStage(stage);
        if (index >= 1)
        {
            return Stages[index - 1];
        }
        else
            return null;
    }

    public int GetIndexOfStage(StageDesc stage)
    {
        for (int stageIndex = 0; stageIndex < Stages.Length; ++stageIndex)
        {
            StageDesc s = Stages[stageIndex];
            if (s == stage)
                return stageIndex;
        }

        return -1;
    }
}

using System;

/// <summary>
/// The campaigns' stages in order: links every stage and level to its campaign and stage, finds
/// the stage after another and unlocks stages in the player's progress.
/// </summary>
public class Campaign : ServiceSingleton<Campaign>
{
	/// <summary>
	/// Fires for each stage newly unlocked.
	/// </summary>
	public static event Action<StageDesc> StageUnlocked;

	public CampaignDesc Current { get; set; }

	protected override void Initialize()
	{
		// The links are needed before progress loads, since loading already unlocks stages.
		for (int i = 0; i < CampaignRegistry.Items.Count; i++)
		{
			CampaignRegistry.Items[i].UpdateStages();
		}
	}

	/// <summary>
	/// The stage after this one, going on to the next campaign; null if none follows.
	/// </summary>
	public StageDesc NextStage(StageDesc stage)
	{
		return stage != null && stage.Campaign != null ? stage.Campaign.GetNextStage(stage) : null;
	}

	public bool IsStageUnlocked(StageDesc stage)
	{
		return Singleton<GameProgress>.Instance.IsStageUnlocked(stage);
	}

	public void UnlockStage(StageDesc stage)
	{
		if (Singleton<GameProgress>.Instance.UnlockStage(stage) && StageUnlocked != null)
		{
			StageUnlocked(stage);
		}
	}

	public void UnlockNextStage(StageDesc stage)
	{
		StageDesc next = NextStage(stage);
		if (next != null)
		{
			UnlockStage(next);
		}
	}

	public void UnlockAllStagesExceptMultiplayer()
	{
		for (int i = 0; i < CampaignRegistry.Items.Count; i++)
		{
			StageDesc[] stages = CampaignRegistry.Items[i].Stages;
			for (int j = 0; j < stages.Length; j++)
			{
				if (stages[j].StageType != StageDesc.Type.Multiplayer)
				{
					UnlockStage(stages[j]);
				}
			}
		}
		Singleton<GameProgress>.Instance.SetDirty();
	}
}

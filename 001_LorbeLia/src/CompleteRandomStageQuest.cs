/*
 * Quest that asks the player to win one stage chosen from a weighted list. Start either restores
 * the stage saved in GameProgress.QuestStages or draws a new one at random, then listens for level
 * ends. A victory on that stage completes the quest, and Clear detaches the listener.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CompleteRandomStageQuest : QuestDesc, IWeightedEntries
{
	#region Membres

	[SerializeField]  private List<StageEntry> entries;

	protected StageEntry StageEntryToComplete;

	#endregion

	#region Propriétés

	public override bool IsAvailable
	{
		get { return entries.Any(s => s.IsValid); }
	}

	public override void Start()
	{
		StageEntryToComplete = null;

		// Removing the handler before adding it keeps a single subscription when Start runs more
		// than once.
		Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
		Stage.LevelEndedEvent += StageOnLevelEndedEvent;

		if (QuestService.CurrentQuest != null && 
		    GameProgress.QuestStages != null && 
		    GameProgress.QuestStages.Count > 0)
		{
			// When a saved quest is resumed, reuse the first entry whose stage is among the stored
			// quest stages.
			StageEntryToComplete = entries.FindFirstOrDefault(v => GameProgress.QuestStages.Contains(v.Stage));
		}

		if (StageEntryToComplete == null)
		{
			StageEntryToComplete = WeightedEntry.FindRandomEntry(entries, null);
		}
	}

	public float CalculateMaxWeight()
	{
		return WeightedEntry.CalculateMaxWeight(entries, null);
	}

	public override List<StageDesc> Stages
	{
		get
		{
			return new List<StageDesc>
			{
				StageEntryToComplete.Stage
			};
		}
	}

	protected override string CreateDescription()
	{
		return string.Format(base.CreateDescription(), StageEntryToComplete != null && StageEntryToComplete.Stage != null ? StageEntryToComplete.Stage.TitleLoc : string.Empty);
	}

	public override void Clear()
	{
		Stage.LevelEndedEvent -= StageOnLevelEndedEvent;

		StageEntryToComplete = null;
	}

	#endregion

	#region Events Handlers

	private void StageOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		StageDesc stage = levelDesc.Stage;

		// Only a victory counts, and only on the chosen stage.
		if (levelEndType == LevelEndType.Victory && StageEntryToComplete.Stage == stage)
		{
			Complete();
		}
	}

	#endregion
}

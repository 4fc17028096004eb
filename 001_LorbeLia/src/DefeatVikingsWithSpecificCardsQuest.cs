/*
 * Quest to kill Count vikings using one card drawn from a weighted list. Start restores the kill
 * count. When a quest is being resumed it also restores the card stored in QuestService.QuestCard;
 * otherwise it draws a card at random. Kills count only when the death arguments credit that card,
 * and progress is reported to QuestService as a fraction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefeatVikingsWithSpecificCardsQuest : QuestDesc, IWeightedEntries
{
	#region Membres

	[SerializeField] private int count;
	[SerializeField] private List<CardWeightEntry> entries;

	private int                    killedCount;

	private CardWeightEntry cardEntryToUse;

	#endregion

	#region Propriétés

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public override bool IsAvailable
	{
		get { return entries.Any(entry => entry.IsValid); }
	}

	public override List<StageDesc> Stages
	{
		get { return null; }
	}

	/// <summary>
	/// Name of the chosen card, which exists only after Start has picked an entry.
	/// </summary>
	public override string CardName
	{
		get { return cardEntryToUse.Card.Name; }
	}

	#endregion

	#region API

	public override void Start()
	{
		cardEntryToUse = null;

		Viking.VikingKilled -= VikingOnVikingKilled;
		Viking.VikingKilled += VikingOnVikingKilled;

		killedCount         =  Mathf.RoundToInt(GameProgress.QuestProgress * Count);

		if (QuestService.CurrentQuest != null && QuestService.QuestCard != null)
		{
			// Reusing the entry for the saved card keeps the same requirement when a quest is
			// resumed.
			cardEntryToUse = entries.FindFirstOrDefault(v => QuestService.QuestCard == v.Card);
		}

		if (cardEntryToUse == null)
		{
			cardEntryToUse = WeightedEntry.FindRandomEntry(entries, null);
		}
	}

	public override void Clear()
	{
		Viking.VikingKilled -= VikingOnVikingKilled;

		killedCount = 0;
	}

	protected override string CreateDescription()
	{
		return string.Format(base.CreateDescription(), killedCount, count, cardEntryToUse != null ? cardEntryToUse.Card.TitleLoc : null);
	}

	#endregion

	#region Events Handlers

	private void VikingOnVikingKilled(Viking viking, DeathArgs deathArgs)
	{
		// Kills made by any other card are ignored.
		if (deathArgs.IsKilledBy(cardEntryToUse.Card))
		{
			killedCount++;

			Singleton<QuestService>.Instance.UpdateQuestProgress(this, (killedCount / (float)Count));

			if (killedCount == Count)
			{
				Complete();
			}
		}
	}

	#endregion

	#region Commands

	public override void Play()
	{
		// Uses the last unlocked campaign stage, or else the last stage played; when neither
		// exists, nothing starts.
		StageDesc lastUnlockedStage = Singleton<GameProgress>.Instance.LastUnlockedStageInCampaigns;
		if (lastUnlockedStage == null)
		{
			lastUnlockedStage = StageRegistry.FindByName(Singleton<GameProgress>.Instance.LastStageName);
		}
		if (lastUnlockedStage != null)
		{
			PausableSingleton<Stage>.Instance.Current = lastUnlockedStage;
			PausableSingleton<Stage>.Instance.Play(false);
		}
	}

	#endregion

	#region IWeighted Entry Implementation

	public float CalculateMaxWeight()
	{
		return WeightedEntry.CalculateMaxWeight(entries, null);
	}

	#endregion
}

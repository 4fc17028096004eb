/*
 * Quest to kill a number of specific vikings. Each UnitEntry names a viking type and, optionally,
 * an item the viking must carry. Every kill that matches any entry advances the count, reports the
 * fraction to QuestService and completes the quest on reaching Count. Start restores earlier
 * progress and the quest stages from GameProgress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DefeatSpecificVikingQuest : QuestDesc
{
	#region Entries

	[System.Serializable]
	public class UnitEntry
	{
		[SerializeField] private ItemDesc    item;
		[SerializeField] private VikingDesc viking;

		public VikingDesc Viking
		{
			get { return viking; }
			set { viking = value; }
		}

		public ItemDesc Item
		{
			get { return item; }
			set { item = value; }
		}

		public bool IsAvailable
		{
			get { return viking != null && viking.Card != null; }
		}

		public string TitleLoc
		{
			get { return viking.TitleLoc; }
		}

		public bool IsViking(Viking vik)
		{
			// A null item acts as a wildcard, so a viking carrying any item matches.
			return viking == vik.Desc && (Item == null || Item == vik.ItemDesc);
		}
	}

	#endregion

	#region Membres

	[SerializeField] private List<UnitEntry> entries;
	[SerializeField] private int                      count;

	private int                    killedCount;
	private List<StageDesc> stages;

	#endregion

	#region Propriétés

	public List<UnitEntry> Entries
	{
		get { return entries; }
		set { entries = value; }
	}

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public override bool IsAvailable
	{
		get { return Entries.Any(v => v != null && v.IsAvailable); }
	}

	public override List<StageDesc> Stages
	{
		get { return stages; }
	}

	#endregion

	#region API

	public override void Start()
	{
		Viking.VikingKilled -= VikingOnVikingKilled;
		Viking.VikingKilled += VikingOnVikingKilled;

		// Progress is stored as a fraction, so a saved 0.4 with Count 5 restores 2 kills.
		killedCount = Mathf.RoundToInt(GameProgress.QuestProgress * Count);

		stages = GameProgress.QuestStages;

		// With no saved quest stages, fall back to the last unlocked campaign stage.
		if (stages == null)
		{
			stages = new List<StageDesc>
			{
				StageRegistry.FindByName(Singleton<GameProgress>.Instance.LastUnlockedStageNameInCampaigns)
			};
		}
	}

	public override void Clear()
	{
		Viking.VikingKilled -= VikingOnVikingKilled;

		killedCount = 0;
	}

	protected override string CreateDescription()
	{
		// Only the first entry's title appears in the text.
		return string.Format(base.CreateDescription(), killedCount, Count, Entries.First().TitleLoc);
	}

	#endregion

	#region Events Handlers

	private void VikingOnVikingKilled(Viking viking, DeathArgs deathArgs)
	{
		if (Entries.FindAny(entry => entry.IsViking(viking)))
		{
			killedCount++;

			// Reported progress is the kill fraction, so 3 kills out of 5 gives 0.6.
			Singleton<QuestService>.Instance.UpdateQuestProgress(this, killedCount/(float)Count);

			if (killedCount == Count)
			{
				Complete();
			}
		}
	}

	#endregion
}

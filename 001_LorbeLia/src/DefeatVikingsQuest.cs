/*
 * Quest that counts every viking killed, of any kind, until Count is reached. Start restores the
 * count from the saved progress fraction and subscribes to kills. Each kill reports the new
 * fraction to QuestService, and Clear unsubscribes and resets the count. The quest is tied to no
 * stage, so Play picks one from campaign progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefeatVikingsQuest : QuestDesc
{
	#region Membres

	[SerializeField] private int count;

	private int killedCount;

	#endregion

	#region Propriétés

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public override bool IsAvailable
	{
		get { return true; }
	}

	public override List<StageDesc> Stages
	{
		get { return null; }
	}

	#endregion

	#region API

	public override void Start()
	{
		// Removing the handler first stops a repeated Start from counting each kill twice.
		Viking.VikingKilled -= VikingOnVikingKilled;
		Viking.VikingKilled += VikingOnVikingKilled;

		// Mathf.RoundToInt turns the fraction back into kills, so 0.3 of 10 gives 3.
		killedCount         =  Mathf.RoundToInt(GameProgress.QuestProgress * Count);
	}

	public override void Clear()
	{
		Viking.VikingKilled -= VikingOnVikingKilled;

		killedCount = 0;
	}

	protected override string CreateDescription()
	{
		return string.Format(base.CreateDescription(), killedCount, count);
	}

	#endregion

	#region Events Handlers

	private void VikingOnVikingKilled(Viking viking, DeathArgs deathArgs)
	{
		killedCount++;

		Singleton<QuestService>.Instance.UpdateQuestProgress(this, (killedCount/(float)Count));

		// The test is exact equality, so completion fires once, on the kill that reaches Count.
		if (killedCount == Count)
		{
			Complete();
		}
	}

	#endregion

	#region Commands

	/// <summary>
	/// Plays the last unlocked campaign stage, or the last stage played once every stage is
	/// unlocked.
	/// </summary>
	public override void Play()
	{
		StageDesc lastUnlockedStage = StageRegistry.FindByName(Singleton<GameProgress>.Instance.LastUnlockedStageNameInCampaigns);
		if (lastUnlockedStage == null)
		{
			lastUnlockedStage = StageRegistry.FindByName(Singleton<GameProgress>.Instance.LastStageName);
		}
		if (lastUnlockedStage == null)
		{
			return;
		}
		PausableSingleton<Stage>.Instance.Current = lastUnlockedStage;
		PausableSingleton<Stage>.Instance.Play(false);
	}

	#endregion
}

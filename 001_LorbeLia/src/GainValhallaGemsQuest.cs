/*
 * Quest won by gaining Count victories on any of a set of stages. The running count lives in a
 * static field. Start restores it from the saved progress fraction and Clear resets it. Each
 * victory on a listed stage raises the count, and completion fires when it equals Count.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GainValhallaGemsQuest : QuestDesc
{
	#region Membres

	[SerializeField] private List<StageDesc> stages;
	[SerializeField] private int                  count;
	
	public static int CurrentCount = 0;
	
	#endregion
	
	#region Propriétés

	public override List<StageDesc> Stages
	{
		get { return stages; }
	}

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public override bool IsAvailable
	{
		get
		{
			// Always available outside play mode. In play mode it needs loaded progress and at
			// least one listed stage unlocked.
			return !Application.isPlaying
			       || (Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded
			           && Stages.FindAny(s => Singleton<GameProgress>.Instance.IsStageUnlocked(s)));
		}
	}

	#endregion

	#region API

	public override void Start()
	{
		Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
		Stage.LevelEndedEvent += StageOnLevelEndedEvent;

		float progress = GameProgress.QuestProgress;

		// The cast truncates, so Count 7 at progress 0.5 restores 3, not 4.
		CurrentCount = (int) (Count * progress);
	}

	protected override string CreateDescription()
	{
		return string.Format(base.CreateDescription(), count);
	}

	public override void Clear()
	{
		Stage.LevelEndedEvent -= StageOnLevelEndedEvent;
		
		CurrentCount = 0;
	}

	#endregion

	#region EventHandlers

	private void StageOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		if (levelEndType == LevelEndType.Victory && Stages.Contains(levelDesc.Stage))
		{
			CurrentCount++;
			if (CurrentCount == Count)
			{
				Complete();
			}
		}
	}

	#endregion
}

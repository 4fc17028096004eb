using System;
using System.Collections.Generic;

/// <summary>
/// A quest: QuestService starts one at a time; the quest follows the game's events, reports its
/// progress to QuestService and completes itself.
/// </summary>
[Serializable]
public class QuestDesc : Desc
{
	public virtual bool IsAvailable
	{
		get { return true; }
	}

	public virtual List<StageDesc> Stages
	{
		get { return null; }
	}

	public List<string> StageNames
	{
		get
		{
			var stages = Stages;
			return stages != null ? stages.FindAll(stage => stage != null).ConvertAll(stage => stage.Name) : new List<string>();
		}
	}

	public virtual string CardName
	{
		get { return null; }
	}

	public virtual string VikingName
	{
		get { return null; }
	}

	/// <summary>
	/// The localized description; quests fill its placeholders with their targets.
	/// </summary>
	protected virtual string CreateDescription()
	{
		return ("Quest." + Name + ".Description").Get();
	}

	public virtual void Start()
	{
	}

	public virtual void Clear()
	{
	}

	public virtual void Play()
	{
	}

	protected void Complete()
	{
		Singleton<QuestService>.Instance.UpdateQuestProgress(this, 1f);
		Singleton<AchievementService>.Instance.ReportAchievement(AchievementRegistry.FirstQuestCompleted, 1);
	}
}

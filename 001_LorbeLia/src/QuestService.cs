using System;
using TrollsModel;
using UnityEngine;

/// <summary>
/// Runs the player's one quest: resumes the saved quest, or when there is none or it is
/// completed, picks an available quest from QuestRegistry and starts it. Quests report their
/// progress here; it is stored in GameProgress and announced through QuestUpdated.
/// </summary>
public class QuestService : ServiceSingleton<QuestService>
{
	public static event Action<QuestDesc> QuestUpdated;

	public static QuestDesc CurrentQuest { get; private set; }

	/// <summary>
	/// The card the current quest asks for, if any.
	/// </summary>
	public static CardDesc QuestCard { get; private set; }

	protected override void InitializeService()
	{
		QuestDesc quest = GameProgress.Quest;
		if (quest != null && !GameProgress.QuestCompleted)
		{
			CurrentQuest = quest;
			QuestCard = FindCard(GameProgress.QuestCardName);
			quest.Start();
			FireQuestUpdated(quest);
		}
		else
		{
			StartNewQuest(quest);
		}
	}

	protected override void Shutdown()
	{
		if (CurrentQuest != null)
		{
			CurrentQuest.Clear();
		}
		CurrentQuest = null;
		QuestCard = null;
	}

	/// <summary>
	/// Stores the progress (0 to 1) of the current quest; reports of any other quest are ignored.
	/// </summary>
	public void UpdateQuestProgress(QuestDesc quest, float progress)
	{
		if (quest == null || quest != CurrentQuest)
		{
			return;
		}
		GameProgress.SetQuestData(quest, progress, GameProgress.QuestRewardClaimed);
		FireQuestUpdated(quest);
	}

	private void StartNewQuest(QuestDesc previous)
	{
		if (previous != null)
		{
			previous.Clear();
		}
		QuestDesc quest = PickQuest(previous);

		// A fresh entry, so the quest log keeps the finished quest as it was.
		GameProgress.ActiveAccountData.Quest = new QuestData();
		CurrentQuest = quest;
		QuestCard = null;
		if (quest != null)
		{
			quest.Start();
			GameProgress.SetQuestData(quest, 0f, false);
			// The player has quests from the first one on (QuestPushDesc reminds of them).
			Singleton<GameProgress>.Instance.QuestUnlocked = true;
			QuestCard = FindCard(quest.CardName);
			Debug.Log("Started quest " + quest.Name);
		}
		FireQuestUpdated(quest);
	}

	/// <summary>
	/// The first quest comes first; later a random available quest other than the last one.
	/// </summary>
	private static QuestDesc PickQuest(QuestDesc previous)
	{
		QuestDesc first = QuestRegistry.QuestFirst;
		if (GameProgress.ActiveAccountData.QuestLog.Count == 0 && previous == null && first != null && first.IsAvailable)
		{
			return first;
		}
		return QuestRegistry.Items.FindAll(quest => quest != null && quest != previous && quest.IsAvailable).Random();
	}

	private static CardDesc FindCard(string cardName)
	{
		return string.IsNullOrEmpty(cardName) ? null : CardRegistry.FindByName(cardName);
	}

	private static void FireQuestUpdated(QuestDesc quest)
	{
		if (QuestUpdated != null)
		{
			QuestUpdated(quest);
		}
	}
}

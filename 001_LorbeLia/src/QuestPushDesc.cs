/*
 * Generic notification that is valid only once progress is loaded and quests are unlocked.
 */
using System;

[Serializable]
public class QuestPushDesc : GenericPushDesc
{
	#region Propriétés
	
	public override bool IsValid
	{
		get { return base.IsValid && GameProgress.IsLoaded && Singleton<GameProgress>.Instance.QuestUnlocked; }
	}
	
	#endregion
}

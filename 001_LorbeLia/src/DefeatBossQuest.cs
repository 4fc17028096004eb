/// <summary>
/// Formats the stage quest's description once more, using the title of the first boss-class unit in
/// the chosen stage's first level, or nothing when no boss is found.
/// </summary>
public class DefeatBossQuest : CompleteRandomStageQuest
{
	protected override string CreateDescription()
	{
		StageDesc stageDesc = StageEntryToComplete != null ? StageEntryToComplete.Stage : null;
		UnitDesc unitDesc   = null;
		if (stageDesc != null)
		{
			LevelDesc levelDesc = stageDesc.Levels[0];
			if (levelDesc != null)
			{
				var bossEntry = levelDesc.Units.FindFirstOrDefault(u => u.Desc.Class == UnitClass.Boss);
				if (bossEntry != null)
				{
					unitDesc = bossEntry.Desc;
				}
			}
		}

		return string.Format(base.CreateDescription(), unitDesc != null ? unitDesc.TitleLoc : null);
	}
}

/*
 * Fills the victory screen with a localized level title and, unless a friend passed the level, the
 * score panel.
 */
using UnityEngine;

[System.Serializable]
public class RegularVictoryPanel : ContentPanel
{	
	[SerializeField]
	ObjectFormatLabel levelTitleLabel;

	[SerializeField]
	VictoryScorePanel score;

	
	public void UpdateLayout(bool isFriendPassed, string stageName, int difficulty, int bestScore, int oldBestScore)
	{
		// Keys are built by concatenation, so stageName Forest at difficulty 2 reads
		// Level.Forest.Title and Level.Difficulty.2.
		levelTitleLabel.Value = new object[]{("Level." + stageName + ".Title").Get(), ("Level.Difficulty." + difficulty).Get() };

		score.SetActive(!isFriendPassed);

		if(!isFriendPassed)
		{
			score.UpdateLayout(bestScore, oldBestScore);
		}
	}
}

/*
 * Horde section of the victory screen: shows the score and level panels, or hides both when a
 * friend was passed.
 */
using UnityEngine;

[System.Serializable]
public class HordeVictoryPanel : ContentPanel {
	
	[SerializeField]
    private VictoryLevelPanel score;

	[SerializeField]
    private HordeLevelPanel levelPanel;

    /// <summary>
    /// Each panel is activated first and updated only if it is then active. A missing level panel
    /// is logged against the VictoryPanel instance, while score is used without a check.
    /// </summary>
    public void UpdateLayout(bool isFriendPassed, int leaderboardScore, int oldBestScore) {
        score.SetActive(!isFriendPassed);
        if(score.IsActive) {
            score.UpdateLayout(leaderboardScore, oldBestScore);
        }

        if (levelPanel != null)
        {
            levelPanel.SetActive(!isFriendPassed);
            if(levelPanel.IsActive) {
	            levelPanel.OnVictory();
			}
        }
        else
        {
            Log.ErrorNullRef("GUI.Level.Victory", "Horde level panel is missing",
                Singleton<VictoryPanel>.Instance);
        }
    }
}

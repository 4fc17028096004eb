using TrollsModel;
using UnityEngine;

/// <summary>
/// Shows the player's highscore on one leaderboard.
/// </summary>
public class HighscorePanel : MonoBehaviour
{
	[SerializeField] private IntLabel scoreLabel;
	private LeaderboardId leaderboardId;

	public LeaderboardId LeaderboardId
	{
		get { return leaderboardId; }
		set
		{
			leaderboardId = value;
			scoreLabel.Value = GameProgress.GetScore(value);
		}
	}
}

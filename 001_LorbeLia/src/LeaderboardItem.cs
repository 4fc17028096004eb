using UnityEngine;

/// <summary>
/// One row of the leaderboard: rank, name, picture and score.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
	[SerializeField] private IntLabel rankLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private IntLabel scoreLabel;
	[SerializeField] private UITexture picture;

	/// <summary>
	/// On the all-time Valhalla board the score is a round, shown as its horde level.
	/// </summary>
	public void UpdateLayout(bool isLevel, int rank, int count, Leaderboard.UserScore userScore)
	{
		rankLabel.Value = rank;
		nameLabel.text = userScore.User.NameLoc;
		scoreLabel.Value = isLevel ? HordeStage.Level(userScore.Score) : userScore.Score;
		picture.mainTexture = userScore.User.Picture;
	}
}

using System;
using System.Collections.Generic;
using TrollsModel;

/// <summary>
/// One leaderboard: the player's highscore, kept in GameProgress and sent to the game server, and
/// the scores of the player and the friends as the server has them, highest first.
/// </summary>
public class Leaderboard
{
	public class UserScore
	{
		public User User { get; set; }

		public int Score { get; set; }
	}

	private readonly LeaderboardId id;

	private readonly List<UserScore> entries = new List<UserScore>();

	private bool loading;

	public event Action UpdatedEvent;

	public Leaderboard(LeaderboardId id)
	{
		this.id = id;
	}

	public LeaderboardDesc LeaderboardDesc
	{
		get { return LeaderboardRegistry.FindByName(id.LeaderboardName); }
	}

	public List<UserScore> Entries
	{
		get { return entries; }
	}

	/// <summary>
	/// Setting it stores the score and sends it to the game server.
	/// </summary>
	public int MyScore
	{
		get { return GameProgress.GetScore(id); }
		set
		{
			GameProgress.SetScore(id, value);
			Singleton<LeaderboardServer>.Instance.UpdateScore(id, value);
			UpdateEntries(null);
		}
	}

	/// <summary>
	/// The player's place, counted from 0; -1 before the player is known.
	/// </summary>
	public int MyIndex
	{
		get { return entries.FindIndex(entry => entry.User != null && entry.User.IsMe); }
	}

	public int IndexOf(User user)
	{
		return entries.FindIndex(entry => entry.User == user);
	}

	/// <summary>
	/// Asks the game server for the scores, unless it is already being asked.
	/// </summary>
	public void TryToLoad()
	{
		if (loading)
		{
			return;
		}
		loading = true;
		Singleton<LeaderboardServer>.Instance.GetScores(id, (error, scores) =>
		{
			loading = false;
			if (scores == null)
			{
				Log.Warn("Leaderboard", "Could not load " + id + ": " + error);
				return;
			}
			UpdateEntries(scores);
		});
	}

	/// <summary>
	/// Keeps the other players' scores, replaced when new ones come; the player's own score is
	/// the better of the stored one and the server's.
	/// </summary>
	private void UpdateEntries(List<LeaderboardServer.LeaderboardScore> scores)
	{
		User me = Singleton<UserService>.Instance.Me;
		int myScore = MyScore;
		if (scores != null)
		{
			entries.Clear();
			foreach (LeaderboardServer.LeaderboardScore score in scores)
			{
				User user = Singleton<UserService>.Instance.FindUserByIds(score) ?? CreateUser(score);
				if (user == me)
				{
					myScore = Math.Max(myScore, score.Score);
					continue;
				}
				entries.Add(new UserScore { User = user, Score = score.Score });
			}
		}

		entries.RemoveAll(entry => entry.User == me);
		entries.Add(new UserScore { User = me, Score = myScore });
		entries.Sort((x, y) => y.Score.CompareTo(x.Score));

		if (UpdatedEvent != null)
		{
			UpdatedEvent();
		}
	}

	/// <summary>
	/// A player the game does not list yet, named as the server names them.
	/// </summary>
	private static User CreateUser(LeaderboardServer.LeaderboardScore score)
	{
		return new User
		{
			MegaUser = new RemoteGameUser(score.FacebookId, score.GameCenterId, score.TwitterId, score.GoogleId, score.AmazonId, null, null),
			FacebookUser = string.IsNullOrEmpty(score.FacebookId) ? null : SocialUser.Create(score.FacebookId, score.FacebookName ?? score.PlayerName),
			GameCenterUser = string.IsNullOrEmpty(score.GameCenterId) ? null : SocialUser.Create(score.GameCenterId, score.GameCenterName ?? score.PlayerName),
			GoogleUser = string.IsNullOrEmpty(score.GoogleId) ? null : SocialUser.Create(score.GoogleId, score.GoogleName ?? score.PlayerName)
		};
	}
}

using System.Collections.Generic;
using TrollsModel;

/// <summary>
/// Keeps one Leaderboard for each leaderboard id.
/// </summary>
public static class LeaderboardService
{
	private static readonly Dictionary<LeaderboardId, Leaderboard> Leaderboards = new Dictionary<LeaderboardId, Leaderboard>();

	/// <summary>
	/// The leaderboard for the id; made when create is set, else null when there is none yet.
	/// </summary>
	public static Leaderboard Get(LeaderboardId leaderboardId, bool create)
	{
		Leaderboard leaderboard;
		if (!Leaderboards.TryGetValue(leaderboardId, out leaderboard) && create)
		{
			leaderboard = new Leaderboard(leaderboardId);
			Leaderboards.Add(leaderboardId, leaderboard);
		}
		return leaderboard;
	}
}

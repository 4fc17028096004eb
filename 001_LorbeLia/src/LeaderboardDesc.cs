using System;

/// <summary>
/// A leaderboard; its Name is the leaderboard's id on the server.
/// </summary>
[Serializable]
public class LeaderboardDesc : Desc
{
	public string TitleLoc
	{
		get { return LocalizationExt.Get("Leaderboard." + Name + ".Title"); }
	}
}

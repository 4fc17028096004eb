/*
 * Fills a two-row leaderboard panel: the current user's rank and score, and the friend that level
 * stats record as passed, looked up in the given leaderboard. Displayed ranks are zero-based
 * indices plus one. If the passed friend is missing or not found among the entries, only the
 * user's row is updated and a warning is logged.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

[Serializable]
public class PassedAFriendPanel : ContentPanel
{
    [SerializeField]
    private PassedAFriendScore myScore;
    [SerializeField]
    private PassedAFriendScore friendScore;

    public void UpdateLayout(bool isLevel, Leaderboard leaderboard, int currentLeaderboardEntryIndex)
    {
        Log.Info("Score", "oldLeaderboardIndex: " + currentLeaderboardEntryIndex);

        var friendPassed = Singleton<LevelStats>.Instance.LeaderboardFriendPassed;

        // The user's row is filled before the friend checks so it is shown even when the friend
        // row cannot be. A MyIndex of 0 displays as position 1.
        myScore.UpdateLayout(
            user: Singleton<UserService>.Instance.Me,
            leaderboardPosition: leaderboard.MyIndex +1,
            leaderboardScore: leaderboard.MyScore);

        if (friendPassed == null)
        {
            Log.Warn("Score", ErrorCode.currentUserMissing, "Could not update layout of PassedAFriendPanel: friendPassed=" + friendPassed);
            return;
        }
        var friendLeaderboardIndex = leaderboard.IndexOf(friendPassed);
        // Guards both a not-found result and an index past the entry list before the entry is
        // read.
        if (friendLeaderboardIndex < 0 || friendLeaderboardIndex >= leaderboard.Entries.Count)
        {
            Log.Warn("Score", ErrorCode.currentUserMissing, "Could not update layout of PassedAFriendPanel: friendIndex=" + friendLeaderboardIndex);
            return;
        }
        var friendEntry = leaderboard.Entries[friendLeaderboardIndex];


        friendScore.UpdateLayout(
            user: friendPassed,
            leaderboardPosition: friendLeaderboardIndex + 1,
            leaderboardScore: friendEntry.Score);
    }
}

[Serializable]
public class PassedAFriendScore
{
    [SerializeField]
    private UITexture picture;

    [SerializeField]
    private IntLabel position;

    [SerializeField]
    private IntLabel score;

    [SerializeField]
    private StringLabel name;

    public UITexture Picture
    {
        get { return picture; }
        set { picture = value; }
    }

    public IntLabel Position
    {
        get { return position; }
        set { position = value; }
    }

    public IntLabel Score
    {
        get { return score; }
        set { score = value; }
    }

    public StringLabel Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// Copies the user's localized name and picture and the given position and score into the row's
    /// widgets. The caller must supply a non-null user.
    /// </summary>
    public void UpdateLayout(
        User user,
        int leaderboardPosition,
        int leaderboardScore)
    {
        name.Value = user.NameLoc;
        position.Value = leaderboardPosition;
        score.Value = leaderboardScore;
        picture.mainTexture = user.Picture;
        score.Value = leaderboardScore;
    }
}

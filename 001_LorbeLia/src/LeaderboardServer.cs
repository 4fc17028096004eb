/*
 * Builds request objects for two leaderboard calls and hands each to RestTools.Post, run as a
 * coroutine through StartCoroutine. UpdateScore fills a ScoreUpdateRequest with the board and
 * level from a LeaderboardId plus the current player's id and name from each service singleton,
 * then posts it to "UpdateScore". GetScores fills a LeaderboardRequest with the same board and
 * level plus each service's AllUserIds string, then posts it to "Scores". The caller's callback
 * goes straight to RestTools.Post and is typed to receive a string and a list of LeaderboardScore.
 * Neither method keeps state between calls, and each reads the service singletons at the moment it
 * runs.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using UnityEngine;
using TrollsModel;

/// <summary>
/// This class is used to access the server's leaderboard features.  It sends requests to the leaderboard service
/// to update the scores on our leaderboards, and read high score data for our leaderboards.
/// </summary>
public class LeaderboardServer : ServiceSingleton<LeaderboardServer>
{
    /// <summary>
    /// Request body for reading scores. Each id field holds one AllUserIds string per platform
    /// rather than a list.
    /// </summary>
    private class LeaderboardRequest
    {
        public string LeaderboardName;
        public String LevelName;
        public string FacebookIds;
        public string GoogleIds;
        public string GameCenterIds;

        public override string ToString()
        {
            return "{LeaderboardName=" + LeaderboardName + ", LevelName=" + LevelName + ", FacebookIds=" + FacebookIds + ", GoogleIds=" + GoogleIds + ", GameCenterIds=" + GameCenterIds + "}";
        }
    }

    /// <summary>
    /// One row of a score response, with the ids inherited from SocialId. ToString prints those ids
    /// and the score but none of the name fields.
    /// </summary>
    public class LeaderboardScore : SocialId
    {
        public int Score;
        public string PlayerName;
        public string GameCenterName;
        public string FacebookName;
        public string TwitterName;
        public string GoogleName;
        public string AmazonName;


        public override string ToString()
        {
            return "{" + PlayerId + ", " + FacebookId + ", " + GoogleId + ", " + GameCenterId + ", " + Score + "}";
        }
    }

    /// <summary>
    /// Request body for posting a score. It carries the player's id and display name for several
    /// platforms at once, so one call sends every identity the client currently has.
    /// </summary>
    private class ScoreUpdateRequest
    {
        public string PlayerId;
        public string PlayerName;
        public string FacebookId;
        public string FacebookName;
        public string GameCenterId;
        public string GameCenterName;
        public string GoogleId;
        public string GoogleName;
        public string AmazonId;
        public string AmazonName;
        public string LeaderboardName;
        public String LevelName;
        public int Score;
    }

    /// <summary>
    /// MyId and MyName are read from each service when this runs, so a service that has no
    /// signed-in user sends whatever values it holds then. The score is passed through unchanged.
    /// </summary>
    public void UpdateScore(TrollsModel.LeaderboardId leaderboardId, int score)
    {
        ScoreUpdateRequest request = new ScoreUpdateRequest
        {
            LeaderboardName = leaderboardId.LeaderboardName,
            LevelName = leaderboardId.LevelName,
            PlayerId = BrimedorUserService.Instance.MyId,
            PlayerName = BrimedorUserService.Instance.MyName,
            FacebookId = FacebookService.Instance.MyId,
            FacebookName = FacebookService.Instance.MyName,
            GoogleId = GooglePlayGameService.Instance.MyId,
            GoogleName = GooglePlayGameService.Instance.MyName,
            GameCenterId = GameCenterService.Instance.MyId,
            GameCenterName = GameCenterService.Instance.MyName,
            Score = score
        };
        // Send an asynchronous request to the BRIMEDOR server 
        StartCoroutine(RestTools.Post("UpdateScore", request, OnScoreUpdated));
    }

    private void OnScoreUpdated()
    {
    }

    /// <summary>
    /// Read the leaderboard scores and pass them to the specified callback.
    /// </summary>
    public void GetScores(TrollsModel.LeaderboardId leaderboardId, Action<string, List<LeaderboardScore>> callback)
    {
        // Board and level are copied from leaderboardId, the same pair UpdateScore sends for a
        // score.
        LeaderboardRequest request = new LeaderboardRequest
        {
            LeaderboardName = leaderboardId.LeaderboardName,
            LevelName = leaderboardId.LevelName,
            FacebookIds = FacebookService.Instance.AllUserIds,
            GoogleIds = GooglePlayGameService.Instance.AllUserIds,
            GameCenterIds = GameCenterService.Instance.AllUserIds
        };
        // Send an asynchronous request to the BRIMEDOR server 
        StartCoroutine(RestTools.Post<List<LeaderboardScore>>("Scores", request, callback));
    }
}

/*
 * Keeps friends' server-side campaign data merged into UserService. A change in user count sets a
 * static refresh flag. A coroutine started at initialization checks that flag every frame and runs
 * LoadFriends, which posts Facebook and Game Center ids to the "Map" endpoint. OnFriendsReceived
 * matches each returned player to an existing or new User, attaches social profiles and passes it
 * to UserService.UpdateUser. The flag is cleared only after a load finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PlayerServer : ServiceSingleton<PlayerServer>
{
    /// <summary>
    /// Static and shared by all instances; it holds the last user count that triggered a refresh.
    /// </summary>
    private static int oldUserCount;
    protected override void InitializeService()
    {
        UserService.AddUsersUpdatedEvent(OnUsersChanged);
        StartCoroutine(LoadMapLoop());
    }

    private void OnUsersChanged(List<User> users)
    {
        if (users != null)
        {
            int currentCount = users.Count;
            // A list holding only the local user neither triggers a refresh nor updates the stored
            // count.
            if (currentCount == 1 && users[0].IsMe) return; //Just My User
            // Only the count is compared, so replacing one user with another of the same count
            // triggers nothing.
            if (oldUserCount != currentCount)
            {
                oldUserCount = currentCount;
                RefreshFriends();
            }
        }
    }

    private static bool refreshFriends = false;
    /// <summary>
    /// Only sets the flag; the load starts on the loop's next frame.
    /// </summary>
    public static void RefreshFriends()
    {
        refreshFriends = true;
    }

    // Map
    private IEnumerator LoadMapLoop()
    {
        // Runs for as long as the hosting object keeps its coroutines, yielding once per frame.
        while (true)
        {
            if (refreshFriends)
            {
                yield return StartCoroutine(LoadFriends());
                // Cleared after the load finishes, so RefreshFriends calls made during a load are
                // absorbed by it.
                refreshFriends = false;
            }
            yield return null;
        }
    }

    private IEnumerator LoadFriends()
    {
        var facebookIds = new List<string>();
        var gameCenterIds = new List<string>();
        var twitterIds = new List<string>();
        for (int i = 0; i < Singleton<UserService>.Instance.Users.Count; i++)
        {
            User user = Singleton<UserService>.Instance.Users[i];
            if (!string.IsNullOrEmpty(user.FacebookId))
            {
                facebookIds.Add(user.FacebookId);
            }
            if (!string.IsNullOrEmpty(user.GameCenterId))
            {
                gameCenterIds.Add(user.GameCenterId);
            }
            if (!string.IsNullOrEmpty(user.TwitterId))
            {
                twitterIds.Add(user.TwitterId);
            }
        }
        // The request is sent only when a Facebook or Game Center id exists; ids are joined with
        // commas, so "1" and "2" become "1,2".
        if (facebookIds.Count > 0 || gameCenterIds.Count > 0)
        {
            var postData = new CampaignMapRequest { FacebookIds = string.Join(",", facebookIds.ToArray()), GameCenterIds = string.Join(",", gameCenterIds.ToArray()) };
            yield return StartCoroutine(RestTools.Post<List<ServerPlayer>>("Map", postData, OnFriendsReceived));
        }
    }

    private void OnFriendsReceived(string error, List<ServerPlayer> players)
    {
        // A null list logs the error and leaves every user unchanged.
        if (players == null)
        {
            Log.Warn("Social.Map", "Received null campaign map. Error: " + error, this);
            return;
        }

        for (int i = 0; i < players.Count; i++)
        {
            ServerPlayer serverPlayer = players[i];
            string facebookId = serverPlayer.FacebookId;
            string twitterId = serverPlayer.TwitterId;
            string gameCenterId = serverPlayer.GameCenterId;
            string googleId = serverPlayer.GoogleId;
            string amazonId = serverPlayer.AmazonId;
            string windowsId = serverPlayer.WindowsId;
            string maxDefaultCampaignStageName = serverPlayer.MaxDefaultCampaignStageName;
            // Matches by Facebook, Twitter or Game Center id; an unmatched player becomes a new
            // User.
            User user = FindOrCreateUser(facebookId, twitterId, gameCenterId);
            UpdateUserData(user, facebookId, twitterId, gameCenterId, googleId, amazonId, windowsId, maxDefaultCampaignStageName);
            Singleton<UserService>.Instance.UpdateUser(user);
        }
    }

    private static void UpdateUserData(User user, string fbId, string twitterId, string gcId, string googleId, string amazonId, string windowsId, string maxDefaultCampaignStageName)
    {
        // A RemoteGameUser is built only when none is attached; an existing one gets only its
        // stage name updated, and a MegaUser of another type is left alone.
        if (user.MegaUser == null)
        {
            user.MegaUser = new RemoteGameUser(fbId, gcId, twitterId, googleId, amazonId, windowsId, maxDefaultCampaignStageName);
        }
        else
        {
            var remoteGameUser = user.MegaUser as RemoteGameUser;
            if (remoteGameUser != null)
            {
                remoteGameUser.LastSinglePlayerStageName = maxDefaultCampaignStageName;
            }
        }
        // Facebook, Game Center and Google profiles are looked up by id in each service's Users;
        // Twitter and Windows are matched only against that service's own Me.
        if (Singleton<FacebookService>.Instance.Users != null && !string.IsNullOrEmpty(fbId))
        {
            SocialUser socialUser;
            if (Singleton<FacebookService>.Instance.Users.TryGetValue(fbId, out socialUser))
            {
                user.FacebookUser = socialUser;
            }
        }
        if (Singleton<GameCenterService>.Instance.Users != null && !string.IsNullOrEmpty(gcId))
        {
            SocialUser socialUser;
            if (Singleton<GameCenterService>.Instance.Users.TryGetValue(gcId, out socialUser))
            {
                user.GameCenterUser = socialUser;
            }
        }
        if (Singleton<GooglePlayGameService>.Instance.Users != null && !string.IsNullOrEmpty(googleId))
        {
            SocialUser socialUser;
            if (Singleton<GooglePlayGameService>.Instance.Users.TryGetValue(googleId, out socialUser))
            {
                user.GoogleUser = socialUser;
            }
        }
        if (Singleton<TwitterService>.Instance.Me != null && !string.IsNullOrEmpty(twitterId) && Singleton<TwitterService>.Instance.Me.Id == twitterId)
        {
            user.TwitterUser = Singleton<TwitterService>.Instance.Me;
        }
        if (Singleton<WindowsService>.Instance.Me != null && !string.IsNullOrEmpty(windowsId) && Singleton<WindowsService>.Instance.Me.Id == windowsId)
        {
            user.WindowsUser = Singleton<WindowsService>.Instance.Me;
        }
    }

    private static User FindOrCreateUser(string fbId, string twitterId, string gcId)
    {
        // Passes no player id, so matching relies on social ids only.
        return Singleton<UserService>.Instance.FindUserByIds(null, fbId, twitterId, gcId) ?? new User();
    }

    private class CampaignMapRequest
    {
        /// <summary>
        /// Empty defaults make the request send empty lists rather than nulls.
        /// </summary>
        public string FacebookIds = string.Empty;
        public string GameCenterIds = string.Empty;

        public override string ToString()
        {
            return "{FacebookIds=" + FacebookIds + ", GameCenterIds=" + GameCenterIds + "}";
        }
    }
}

/*
 * Defines the records exchanged with the server: the player update request, the server's player
 * record with per-opponent and invite data, and the shared social id bundle. RemoteGameUser stands
 * for another player built from server ids; its ids are fixed at construction and only the stage
 * name can change.
 */
using System;
using System.Collections.Generic;

public class PlayerUpdateRequest
{
    public int Version;
    public string _id;
    public string DeviceToken;
    public string PlayerName;
    public string FacebookId;
    public string FacebookName;
    public string GameCenterId;
    public string GameCenterName;
    public string CurrentLevelName;
    public string Language;
    public string CurrentStageName;
    public string MaxDefaultCampaignStageName;
    public int Gold;
    /// <summary>
    /// Game logs sent with the update, one GameLogUpdate per played level.
    /// </summary>
    public List<GameLogUpdate> GameLogs;
    public string DevicePlatform;
    public string DeviceManufacturer;
    public string DeviceModel;
    public string DeviceGeneration;
    public List<string> LastErrors;
    public string ClientVersion;
}

/// <summary>
/// Holds no player id and is never the local user.
/// </summary>
public class RemoteGameUser : IGameUser {

    /// <summary>
    /// Callers must pass the Game Center id second, before the Twitter id, in the order given here.
    /// </summary>
    public RemoteGameUser(string facebookId, string gameCenterId, string twitterId, string googleId, string amazonId, string windowsId, string lastSinglePlayerStageName)
    {
        this.FacebookId = facebookId;
        this.GameCenterId = gameCenterId;
        this.TwitterId = twitterId;
        this.GoogleId = googleId;
        this.AmazonId = amazonId;
        this.WindowsId = windowsId;
        this.LastSinglePlayerStageName = lastSinglePlayerStageName;
    }

    public string WindowsId { get; private set; }
    public string FacebookId { get; private set; }
    public string GameCenterId { get; private set; }
    public string TwitterId { get; private set; }
    public string GoogleId { get; private set; }
    public string AmazonId { get; private set; }
    /// <summary>
    /// The only settable member, so a refresh can update progress without rebuilding the object.
    /// </summary>
    public string LastSinglePlayerStageName { get; set; }
    public string Id { get { return null; } }
    public bool IsMe { get { return false; } }

    public override string ToString()
    {
        // Prints the stage under the server's field name MaxDefaultCampaignStageName.
        return "{FacebookId=" + FacebookId + ", GameCenterId=" + GameCenterId +
               ", MaxDefaultCampaignStageName=" + LastSinglePlayerStageName + "}";
    }
}

/// <summary>
/// Body for requests that carry no data.
/// </summary>
public class ServerEmptyRequest
{
}

/// <summary>
/// Player record as returned by the server, with overall results and per-opponent records.
/// </summary>
public class ServerPlayer
{
    public string _id;

    public int __v;

    public string CurrentLevelName;

    public string DeviceToken;

    public float Elo;

    public string FacebookId;

    public string FacebookName;

    public string TwitterId;

    public string GoogleId;

    public string AmazonId;

    public string WindowsId;

    public string GameCenterId;

    public string GameCenterName;

    public string CurrentStageName;

    public string MaxDefaultCampaignStageName;

    public string PlayerName;

    public bool Queued;

    public VersusData[] Versus;

    public InviteData[] Invites;

    public int DrawCount;

    [Obsolete("Will be removed from database")]
    public int GameCount;

    public int LossCount;

    public int WinCount;

    public DateTime Created;

    public DateTime Updated;

    public override string ToString()
    {
        // Doubled braces print literal braces; the stats print as wins-draws-losses, for example
        // 5-2-3.
        return string.Format("ServerPlayer {{PlayerId={0} Elo={1} Stats={2}-{3}-{4}}}", _id, Elo, WinCount, DrawCount, LossCount);
    }

    /// <summary>
    /// Results against one other player, kept in Versus.
    /// </summary>
    public class VersusData
    {
        public string _id;

        public int DrawCount;

        [Obsolete("Will be removed from database")]
        public int GameCount;

        public int LossCount;

        public int WinCount;
    }

    /// <summary>
    /// One invite with its Facebook target and whether its reward has been claimed.
    /// </summary>
    public class InviteData
    {
        public string _id;

        public string FacebookId;

        public string FacebookName;

        public bool RewardReceived;

        public DateTime Created;
    }
}

/// <summary>
/// Id bundle inherited by MultiplayerGame.Player; it has no Windows id.
/// </summary>
public class SocialId: ISocialIds {
    public string PlayerId { get; set; }
    public string FacebookId { get; set; }
    public string GameCenterId { get; set; }
    public string TwitterId { get; set; }
    public string GoogleId { get; set; }
    public string AmazonId { get; set; }
    public override string ToString()
    {
        return "SocialId {PlayerId=" + this.PlayerId
            + " FacebookId=" + this.FacebookId
            + " TwitterId=" + this.TwitterId
            + " GoogleId=" + this.GoogleId
            + " AmazonId=" + this.AmazonId
            + " GameCenterId=" + this.GameCenterId + "}";
    }
}

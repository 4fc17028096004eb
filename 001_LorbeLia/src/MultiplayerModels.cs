/*
 * Holds the data shapes for challenges and matches, plus the requests that create, accept and
 * update them. MultiplayerChallenge and MultiplayerGame hold no user objects. On every access they
 * resolve sender, recipient or players by passing their social ids to UserService.FindUserByIds,
 * which decides Me, Opponent, validity and status. Both types expose SortOrder and Updated, so
 * MultiplayerGame.Sort can order either kind.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Linq;

internal class MultiplayerAcceptChallengeRequest
{
    public string PlayerId;
    public string ChallengeId;
    public bool Debug;

    public override string ToString()
    {
        // Prints PlayerId under the label _id and leaves out Debug.
        return "{_id=" + PlayerId + ", ChallengeId=" + ChallengeId + "}";
    }
}

/// <summary>
/// Sender ids come from the ISocialIds properties; recipient ids come from the To* fields.
/// </summary>
public class MultiplayerChallenge : ISocialIds, ISortableMatch
{
    public int __v;
    public string _id;
    public DateTime Created;
    public DateTime Updated { get; set; }
    public string PlayerName;
    public string FacebookName;
    public string GameCenterName;
    public string ToFacebookId;
    public string ToFacebookName;
    public string ToGameCenterId;
    public string ToGameCenterName;
    public string ToTwitterId;
    public int Age;

    public string FacebookId { get; set; }
    public string GameCenterId { get; set; }
    public string TwitterId { get; set; }
    public string GoogleId { get; set; }
    public string AmazonId { get; set; }
    public string PlayerId { get; set; }

    public bool IsCreatedByMe
    {
        get
        {
            // False when UserService is absent or the sender ids match no user.
            return FromUser != null && FromUser.IsMe;
        }
    }

    public User Opponent
    {
        get
        {
            return IsCreatedByMe ? ToUser : FromUser;
        }
    }

    public User FromUser
    {
        get
        {
            // Only the player, Facebook, Twitter and Game Center ids are used for the lookup;
            // Google and Amazon ids are not passed.
            return Singleton<UserService>.HasInstance() ? Singleton<UserService>.Instance.FindUserByIds(PlayerId, FacebookId, TwitterId, GameCenterId) : null;
        }
    }

    public string FromUserName
    {
        get
        {
            User fromUser = FromUser;
            return fromUser != null ? fromUser.NameLoc : PlayerName;
        }
    }

    public User ToUser
    {
        get
        {
            // No player id is passed, since the recipient is only known by social ids.
            return Singleton<UserService>.HasInstance() ?
                Singleton<UserService>.Instance.FindUserByIds(null, ToFacebookId, ToTwitterId, ToGameCenterId) : null;
        }
    }

    public string ToUserNameLoc
    {
        get
        {
            User toUser = ToUser;
            return toUser != null ? toUser.NameLoc : "Unknown".Get();
        }
    }

    public bool IsValid
    {
        get
        {
            return FromUser != null && ToUser != null;
        }
    }

    public int SortOrder
    {
        get
        {
            return IsCreatedByMe ? 1 : 0;
        }
    }

    /// <summary>
    /// Treats Age as seconds and truncates by integer division: 90000 gives "1 days", and anything
    /// under 60 gives "1 minute". The month step uses 31 days and the year step 365.
    /// </summary>
    public string AgeLoc
    {
        get
        {
            if (Age >= 31536000) return (Age / 31536000) + " years";
            if (Age >= 2678400) return (Age / 2678400) + " months";
            if (Age >= 86400) return (Age / 86400) + " days";
            if (Age >= 3600) return (Age / 3600) + " hours";
            if (Age >= 60) return (Age / 60) + " minutes";
            return "1 minute";
        }
    }
}

public class MultiplayerCreateChallengeRequest
{
    public string PlayerId;
    public string PlayerName;
    public string FacebookId;
    public string FacebookName;
    public string GameCenterId;
    public string GameCenterName;
    public string ToFacebookId;
    public string ToFacebookName;
    public string ToGameCenterId;
    public string ToGameCenterName;
}

/// <summary>
/// Match state from the server; Me and Opponent are recomputed from Players on every access through
/// UserService.
/// </summary>
public class MultiplayerGame : ISortableMatch
{
    public enum MultiplayerGameStatus
    {
        Draw,
        Lost,
        Ready,
        Waiting,
        Won,
        Forfeited,
        Unknown
    }

    public class GameEventData
    {
        public string _id;
        public string UnitName;
        public string ItemName;

        public override string ToString()
        {
            return "{UnitName=" + UnitName + " ItemName=" + ItemName + "}";
        }
    }

    public class GameEvent
    {
        public string _id;
        public int Time;
        public string Name;
        public List<GameEventData> EventData;
        public int X;
        public int Y;
        public int Round;

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("{Round=" + Round + " time=" + Time + " name=" + Name + " GameEventData=[");
            // Each item is followed by ", " and the last two characters are removed, so two items
            // print as "a, b" and an empty list prints "[]".
            if (EventData.Count > 0)
            {
                foreach (var eventData in EventData)
                {
                    sb.Append(eventData + ", ");
                }
                sb.Remove(sb.Length - 2, 2);
            }
            sb.Append("]}");
            return sb.ToString();
        }
    }

    public class GameRound
    {
        public string _id;
        public int Time;
        public int Score;
        public int Food;
        public int PvpResources;
        public List<GameEvent> Events;
        public List<LevelStats.TrollState> Trolls;

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("{time=" + Time + " score= " + Score + " events=[\n");
            foreach (var gameEvent in Events)
            {
                sb.Append("  " + gameEvent + "\n");
            }
            sb.Append("] Trolls.Count=" + Trolls.Count + "\n}");
            return sb.ToString();
        }
    }

    /// <summary>
    /// Inherits its player and social ids from SocialId.
    /// </summary>
    public class Player : SocialId
    {
        public string _id;
        public string PlayerName;
        public string Status;
        public string DeviceToken;
        public bool Ready;
        public int RoundCount;
        public bool Done;
        public bool Won;
        public List<GameRound> Rounds;

        public GameRound LastRound
        {
            // Returns null when no rounds exist, without calling FindLast.
            get { return this.Rounds.Count > 0 ? this.Rounds.FindLast() : null; }
        }

        public MultiplayerGameStatus StatusAsEnum
        {
            // Parses case-insensitively, so "forfeited" gives Forfeited; null or an unknown name
            // makes Enum.Parse throw.
            get { return (MultiplayerGameStatus)Enum.Parse(typeof(MultiplayerGameStatus), this.Status, true); }
        }

        public string Name
        {
            get
            {
                // Prefers the resolved user's localized name, then the server-side PlayerName,
                // then the "Unknown" text.
                var u = this.User;
                if (u != null && !string.IsNullOrEmpty(u.NameLoc)) return u.NameLoc;
                if (!string.IsNullOrEmpty(this.PlayerName)) return this.PlayerName;
                return "Unknown".Get();
            }
        }

        public User User
        {
            get
            {
                // Reads UserService.Instance without a HasInstance check, so a UserService
                // instance is required.
                return Singleton<UserService>.Instance.FindUserByIds(this.PlayerId, this.FacebookId, this.TwitterId, this.GameCenterId);
            }
        }

        public string StatusLoc
        {
            get
            {
                // Builds a key such as "Game.PlayerStatus.Waiting" and puts the last round's Time
                // in place of [#Seconds]; without a status or any round it shows the Ready text.
                if (!string.IsNullOrEmpty(Status) && LastRound != null)
                {
                    return ("Game.PlayerStatus." + this.StatusAsEnum).Get().Replace("[#Seconds]", this.LastRound.Time.ToString());
                }
                return "Game.PlayerStatus.Ready".Get();
            }
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("{PlayerId=" + PlayerId + " name= " + PlayerName + " Rounds=[");
            foreach (var gameRound in Rounds)
            {
                sb.Append("  " + gameRound + "\n");
            }
            sb.Append("]}");
            return sb.ToString();
        }
    }

    public Player[] Players;
    public bool Done;
    public int Age;
    public bool Ready
    {
        get { return this.Me != null && this.Me.Ready; }
    }
    public DateTime Created;
    public string ChallengeId;
    public string _id;
    public int __v;

    public DateTime Updated { get; set; }

    public Player Me
    {
        get
        {
            // The first player whose ids resolve to a user marked IsMe; null if none match.
            return this.Players.FindFirstOrDefault(player =>
            {
                var user = Singleton<UserService>.Instance.FindUserByIds(player.PlayerId, player.FacebookId, player.TwitterId, player.GameCenterId);
                return user != null && user.IsMe;
            });
        }
    }

    public Player Opponent
    {
        // The first player who resolves to no user or to a user that is not me, so an unresolved
        // player counts as the opponent.
        get { return Players.FindFirstOrDefault(player =>
        {
            var user = Singleton<UserService>.Instance.FindUserByIds(player.PlayerId, player.FacebookId, player.TwitterId, player.GameCenterId);
            return user == null || !user.IsMe;
        }); }
    }

    public bool IsValid
    {
        get { return Me != null && Opponent != null; }
    }

    /// <summary>
    /// Win flags are checked before forfeit, so a forfeit where the opponent Won reports Lost. An
    /// unfinished game is Ready or Waiting, and a finished game with no winner and no forfeit is
    /// Draw.
    /// </summary>
    public MultiplayerGameStatus Status
    {
        get
        {
            if (Me == null || Opponent == null) return MultiplayerGameStatus.Unknown;
            if (Me.Won) return MultiplayerGameStatus.Won;
            if (Opponent.Won) return MultiplayerGameStatus.Lost;
            if (Me.Status != null && Me.Status.Equals("forfeited", StringComparison.OrdinalIgnoreCase)) { return MultiplayerGameStatus.Forfeited; }
            if (!Done) return Ready ? MultiplayerGameStatus.Ready : MultiplayerGameStatus.Waiting;
            return MultiplayerGameStatus.Draw;
        }
    }

    public int SortOrder
    {
        get
        {
            // Playable games come first, then waiting ones, then finished results; Forfeited and
            // Unknown come last.
            switch (Status)
            {
                case MultiplayerGameStatus.Ready:
                    return 0;
                case MultiplayerGameStatus.Waiting:
                    return 1;
                case MultiplayerGameStatus.Draw:
                case MultiplayerGameStatus.Lost:
                case MultiplayerGameStatus.Won:
                    return 2;
                default:
                    return 3;
            }
        }
    }

    public string StatusLoc
    {
        get { return ("Game.Status." + Status).Get(); }
    }

    public string AgeLoc
    {
        get
        {
            if (Age >= 31536000) return (Age / 31536000) + " years";
            if (Age >= 2678400) return (Age / 2678400) + " months";
            if (Age >= 86400) return (Age / 86400) + " days";
            if (Age >= 3600) return (Age / 3600) + " hours";
            if (Age >= 60) return (Age / 60) + " minutes";
            return "1 minute";
        }
    }

    public bool IsCreatedByMatchmaking
    {
        get
        {
            // A game with no challenge id counts as matched by the server rather than by a
            // challenge.
            return string.IsNullOrEmpty(ChallengeId);
        }
    }

    public bool IsNew
    {
        get
        {
            // True before the local player has played any round.
            return Me != null && Me.RoundCount == 0;
        }
    }

    public bool IsForfeited
    {
        get
        {
            return Me != null && Me.Status != null && Me.Status.Equals(MultiplayerGameStatus.Forfeited.ToString(), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Sorts ascending by SortOrder and, within equal order, puts the later Updated first because
    /// entry2 is compared to entry1.
    /// </summary>
    public static void Sort<TEntry>(List<TEntry> list) where TEntry : ISortableMatch
    {
        list.Sort((entry1, entry2) =>
        {
            var dif = entry1.SortOrder - entry2.SortOrder;
            return dif != 0 ? dif : entry2.Updated.CompareTo(entry1.Updated);
        });
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append("{id=" + _id + ", Age=" + Age + ", Me=" + Me + ", Opponent=" + Opponent + ", Done=" + Done + ", Status=" + Status);
        if (!string.IsNullOrEmpty(ChallengeId)) sb.Append(", ChallengeId=").Append(ChallengeId);
        sb.Append("}");
        return sb.ToString();
    }
} //Class MultiplayerGame

/// <summary>
/// Carries one round's results and events for a player in a game back to the server.
/// </summary>
public class MultiplayerGameUpdateRequest
{
    public string GameId;
    public string PlayerId;
    public string Status;
    public int RoundCount;
    public int RoundScore;
    public int RoundTime;
    public int FoodLeft;
    public int PvpResourcesLeft;
    public List<MultiplayerGame.GameEvent> Events;
    public List<LevelStats.TrollState> Trolls;
}

/// <summary>
/// Represents the local player by forwarding every identity and name to the GameProgress singleton
/// rather than storing values. Getters return null when no GameProgress instance exists. Setters
/// write straight to the instance and so need one to exist. IsMe is fixed to true.
/// </summary>
public class LocalGameUser : IUser, IGameUser
{
    public string FacebookId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.FacebookId;
        }
    }

    public string GameCenterId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.GameCenterId;
        }
    }

    public string TwitterId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.TwitterId;
        }
    }

    public string WindowsId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.WindowsId;
        }
    }

    public string AmazonId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.AmazonId;
        }
    }

    public string GoogleId
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.GoogleId;
        }
    }

    /// <summary>
    /// Maps to GameProgress.LastStageName.
    /// </summary>
    public string LastSinglePlayerStageName
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.LastStageName;
        }
        // Needs a GameProgress instance; unlike the getter, it does not check for one.
        set
        {
            Singleton<GameProgress>.Instance.LastStageName = value;
        }
    }

    /// <summary>
    /// The player id is GameProgress.PlayerId; RemoteGameUser always returns null for this member.
    /// </summary>
    public string Id
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.PlayerId;
        }
        set
        {
            Singleton<GameProgress>.Instance.PlayerId = value;
        }
    }

    public string Name
    {
        get
        {
            return !Singleton<GameProgress>.HasInstance() ? null : Singleton<GameProgress>.Instance.PlayerName;
        }
        set
        {
            Singleton<GameProgress>.Instance.PlayerName = value;
        }
    }

    /// <summary>
    /// Fixed to true; RemoteGameUser returns false for the same member.
    /// </summary>
    public bool IsMe { get { return true; } }

    /// <summary>
    /// Each getter checks HasInstance itself, so this works without GameProgress; null values
    /// become empty text in the concatenation.
    /// </summary>
    public override string ToString()
    {
        return "{PlayerId=" + Id + ", FacebookId=" + FacebookId + ", GameCenterId=" + GameCenterId +
               ", TwitterId=" + TwitterId + ", WindowsId=" + WindowsId + ", AmazonId=" + AmazonId + ", GoogleId=" + GoogleId +
               ", LastSinglePlayerStageName=" + LastSinglePlayerStageName + "}";
    }
}

/*
 * Keeps a serialized list of per-category log levels and reports errors to analytics. Reset
 * rebuilds the list with every known category at Warn. SetLogLevel and UpdateCategory edit entries
 * by key. The Error overloads all funnel into the five-argument Error, which sends at most five
 * analytics events over the life of its static counter. LastErrors is a static rolling buffer
 * shared by all callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class Log : ServiceSingleton<Log>
{
    #region INITIALIZATION

    protected override void InitializeService()
    {
    }

    #endregion // INITIALIZATION

    #region LOG CHANNELS

    /// <summary>
    /// Declared Info, Warn, Error, so their underlying values are 0, 1 and 2.
    /// </summary>
    [SerializeField]
    public enum Level
    {
        Info,
        Warn,
        Error
    }

    /// <summary>
    /// One serialized key/level pair. The key is a dotted category string such as "Game.Grid",
    /// matched by exact string equality.
    /// </summary>
    [System.Serializable]
    public class Category
    {
        [SerializeField]
        private string key;
        [SerializeField]
        private Level level;
        public string Key { get { return key; } set { key = value; } }
        public Level Level { get { return level; } set { level = value; } }
    }

    [SerializeField]
    public bool logEverything;

    /// <summary>
    /// Names the key and level fields of Category.
    /// </summary>
    [KeyObject("key", "level")]
    [SerializeField]
    private List<Category> logLevels;

    [SerializeField]
    private UILabel errorLabel;
    [SerializeField]
    private bool errorLabelEnabled;

    public List<Category> LogLevels
    {
        get { return logLevels; }
    }

    /// <summary>
    /// Discards any edited levels and re-adds each category at Warn. Because SetLogLevel updates an
    /// existing key instead of adding a new one, "GUI.Message", which is set twice, ends up as a
    /// single entry.
    /// </summary>
    public void Reset()
    {
        logLevels = new List<Category>();

        SetLogLevel("Achievements", Level.Warn);
        SetLogLevel("Ads", Level.Warn);
        SetLogLevel("AmazonGameCircle", Level.Warn);
        SetLogLevel("AmazonIAP", Level.Warn);
        SetLogLevel("AmazonWhisperSync", Level.Warn);
        SetLogLevel("Analytics", Level.Warn);
        SetLogLevel("Assets", Level.Warn);
        SetLogLevel("Audio", Level.Warn);
        SetLogLevel("Audio.Music", Level.Warn);
        SetLogLevel("BackButton", Level.Warn);
        SetLogLevel("Card", Level.Warn);
        SetLogLevel("Camera", Level.Warn);
        SetLogLevel("Campaign", Level.Warn);
        SetLogLevel("Cutscene", Level.Warn);
        SetLogLevel("Cloud", Level.Warn);
        SetLogLevel("Debug", Level.Warn);
        SetLogLevel("Deck", Level.Warn);
        SetLogLevel("Dialogue", Level.Warn);
        SetLogLevel("Effects", Level.Warn);
        SetLogLevel("Everyplay", Level.Warn);
        SetLogLevel("Facebook", Level.Warn);
        SetLogLevel("Food", Level.Warn);
        SetLogLevel("Frame", Level.Warn);
        SetLogLevel("FSM", Level.Warn);
        SetLogLevel("Game", Level.Warn);
        SetLogLevel("Game.Grid", Level.Warn);
        SetLogLevel("Game.Mystery", Level.Warn);
        SetLogLevel("Game.Score", Level.Warn);
        SetLogLevel("Game.Pickup", Level.Warn);
        SetLogLevel("Game.Boss", Level.Warn);
        SetLogLevel("GameCenter", Level.Warn);
        SetLogLevel("GameClient", Level.Warn);
        SetLogLevel("GameProgress", Level.Warn);
        SetLogLevel("GameServer", Level.Warn);
        SetLogLevel("Gold", Level.Warn);
        SetLogLevel("GUI", Level.Warn);
        SetLogLevel("GUI.Animation", Level.Warn);
        SetLogLevel("GUI.Horde", Level.Warn);
        SetLogLevel("GUI.Message", Level.Warn);
        SetLogLevel("GUI.Card", Level.Warn);
        SetLogLevel("GUI.Gate", Level.Warn);
        SetLogLevel("GUI.Leaderboard", Level.Warn);
        SetLogLevel("GUI.Level.Victory", Level.Warn);
        SetLogLevel("GUI.Level.Preview", Level.Warn);
        SetLogLevel("GUI.Map", Level.Warn);
        SetLogLevel("GUI.Message", Level.Warn);
        SetLogLevel("GUI.Notification", Level.Warn);
        SetLogLevel("GUI.Offer", Level.Warn);
        SetLogLevel("GUI.PlaceTroll", Level.Warn);
        SetLogLevel("GUI.Popup", Level.Warn);
        SetLogLevel("GUI.Progress", Level.Warn);
        SetLogLevel("GUI.Settings", Level.Warn);
        SetLogLevel("GUI.Shop", Level.Warn);
        SetLogLevel("GUI.Tab", Level.Warn);
        SetLogLevel("GUI.TabController", Level.Warn);
        SetLogLevel("Horde", Level.Warn);
        SetLogLevel("Input", Level.Warn);
        SetLogLevel("Input.Drag", Level.Warn);
        SetLogLevel("Invite", Level.Warn);
        SetLogLevel("Leaderboards", Level.Warn);
        SetLogLevel("Localization", Level.Warn);
        SetLogLevel("Map", Level.Warn);
        SetLogLevel("Message", Level.Warn);
        SetLogLevel("BrimedorUser", Level.Warn);
        SetLogLevel("Multiplayer", Level.Warn);
        SetLogLevel("Net", Level.Warn);
        SetLogLevel("Notification", Level.Warn);
        SetLogLevel("Offer", Level.Warn);
        SetLogLevel("Particles", Level.Warn);
        SetLogLevel("PlayGameServices", Level.Warn);
        SetLogLevel("Progress", Level.Warn);
        SetLogLevel("Pool", Level.Warn);
        SetLogLevel("Push", Level.Warn);
        SetLogLevel("Recruit", Level.Warn);
        SetLogLevel("Resources", Level.Warn);
        SetLogLevel("Scene", Level.Warn);
        SetLogLevel("ScriptedLevel", Level.Warn);
        SetLogLevel("Settings", Level.Warn);
        SetLogLevel("Social", Level.Warn);
        SetLogLevel("Social.Map", Level.Warn);
        SetLogLevel("Social.Map.GUI", Level.Warn);
        SetLogLevel("Score", Level.Warn);
        SetLogLevel("Shop", Level.Warn);
        SetLogLevel("Shop.EditorShop", Level.Warn);
        SetLogLevel("Shop.IOSShop", Level.Warn);
        SetLogLevel("Shop.AndroidShop", Level.Warn);
        SetLogLevel("Shop.AmazonShop", Level.Warn);
        SetLogLevel("Shop.WindowsPhoneStore", Level.Warn);
        SetLogLevel("Shop.WindowsMetroStore", Level.Warn);
        SetLogLevel("ShopOffer", Level.Warn);
        SetLogLevel("Storage", Level.Warn);
        SetLogLevel("Tip", Level.Warn);
        SetLogLevel("Tutorial", Level.Warn);
        SetLogLevel("Trollopedia", Level.Warn);
        SetLogLevel("Twitter", Level.Warn);
        SetLogLevel("Windows", Level.Warn);
    }
    #endregion // LOG CHANNELS

    public static void Info(string category, string message, Object context = null)
    {
    }

    /// <summary>
    /// Builds a fixed-width line: seconds since startup to three decimals, then the category
    /// left-aligned and padded to ten characters, then the message. For example, 12.3456 s, "GUI"
    /// and "ok" give "12.346 GUI        ok". Longer categories are not cut, and the decimal
    /// separator follows the current culture.
    /// </summary>
    static string ToLine(string category, string message)
    {
        return string.Format("{0:0.000} {1,-10} {2}", Time.realtimeSinceStartup, category, message);
    }

    /// <summary>
    /// True only for Level.Error; the category argument does not affect the result.
    /// </summary>
    public static bool ShouldLog(string category, Level level)
    {
        return (level == Level.Error);
    }

    public static void Warn(string category, string message, Object context = null)
    {
    }

    public static void Warn(string category, ErrorCode errorCode, string message, string parameter = null, Object context = null)
    {
    }

    public static void WarnNullRef(string category, string parameter, Object context = null)
    {
    }

    #region ERRORS

    /// <summary>
    /// Serves both as the cap on analytics reports in Error and as the size limit of LastErrors.
    /// </summary>
    const int MaxErrorsToReportToAnalytics = 5;
    static int errorsReported;
    public static readonly LinkedList<string> LastErrors = new LinkedList<string>();

    /// <summary>
    /// Forwards a null parameter, so the analytics event leaves out the Parameter pair.
    /// </summary>
    public static void Error(string category, ErrorCode errorCode,
                             string message, Object context = null)
    {
        Error(category, errorCode, message, null, context);
    }

    /// <summary>
    /// Always passes the parameter name, so the event includes it. For example, "desc" gives the
    /// message "Null reference to desc.".
    /// </summary>
    public static void ErrorNullRef(string category, string parameter, Object context = null)
    {
        Error(category, ErrorCode.NullReference, "Null reference to " + parameter + ".", parameter, context);
    }

    public static void Error(string category, ErrorCode errorCode, string message, string parameter, Object context = null)
    {
        // Post-increment means calls that see the counter at 0 through 4 report. The first five
        // errors are sent, and later ones only increase the counter.
        if (errorsReported++ < MaxErrorsToReportToAnalytics)
        {
            if (parameter == null)
            {
                // Uses UnityEngine.Object's bool conversion, so a null or destroyed context is
                // reported as "Unknown".
                Analytics.LogEvent("Error", "ErrorCode", errorCode.ToString(), "Category", category, "Object", context ? context.name : "Unknown");
            }
            else
            {
                Analytics.LogEvent("Error", "ErrorCode", errorCode.ToString(), "Category", category, "Parameter", parameter, "Object", context ? context.name : "Unknown");
            }
        }

        if (!HasInstance())
            return;

    }

    /// <summary>
    /// Appends the newest text and drops the oldest once more than five are held, so LastErrors
    /// stays at five at most. Does nothing when there is no service instance.
    /// </summary>
    static void AddText(string text)
    {
        if (!HasInstance())
            return;

        LastErrors.AddLast(text);
        if (LastErrors.Count > MaxErrorsToReportToAnalytics)
        {
            LastErrors.RemoveFirst();
        }
    }

    /// <summary>
    /// Returns Error for every category without consulting logLevels.
    /// </summary>
    Level GetLogLevel(string category)
    {
        return Level.Error;
    }

    #endregion // ERRORS

    /// <summary>
    /// Does a linear search by exact key, then updates the first match or appends a new entry. Keys
    /// stay unique as long as entries are added only through here.
    /// </summary>
    private void SetLogLevel(string category, Level level)
    {
        Category log = logLevels.Find(l => l.Key == category);

        if (log != null)
        {
            log.Level = level;
        }
        else
        {
            logLevels.Add(new Category() {Key = category, Level = level});
        }
    }

    /// <summary>
    /// Unlike SetLogLevel, this never adds an entry. An unknown key leaves the list unchanged, and
    /// only the first matching entry is updated.
    /// </summary>
    public void UpdateCategory(Category currentCategory, Level info)
    {
        foreach (Category log in LogLevels)
        {
            if (log.Key == currentCategory.Key)
            {
                log.Level = info;
                break;
            }
        }
    }
}

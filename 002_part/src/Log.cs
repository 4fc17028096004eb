/*
 * Keeps a serialized list of per-category log levels and routes error reports to Unity's console,
 * analytics and a static listener event. Every Error call funnels into the five-argument overload.
 * That overload counts calls in a static field, so the first five reach Analytics.LogEvent and
 * ErrorLogged even when no Log instance has been registered. Console output and the short
 * LastErrors history happen only once the singleton instance is registered, so earlier errors are
 * reported but not printed. Reset rebuilds the category list through SetLogLevel, and
 * UpdateCategory changes one existing entry in place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide logger holding per-category levels; its static members keep working when no instance
/// exists, and the first few errors are sent to analytics and forwarded to ErrorLogged listeners.
/// </summary>
public class Log : Singleton<Log>
{
    /// <summary>
    /// Reporting stops once errorsReported reaches this count: calls numbered 0 through 4 are sent,
    /// and the sixth call onward is not.
    /// </summary>
    private const int MaxErrorsToReportToAnalytics = 5;

    private const int StartupTime = 2;



    [SerializeField]
    public bool logEverything;
    
    /// <summary>
    /// Shared by every caller for the life of the domain; nothing in this class resets it, so
    /// calling Reset does not re-enable reporting.
    /// </summary>
    private static int errorsReported;

    /// <summary>
    /// SetLogLevel and UpdateCategory both read this list without a null check, so it must hold a
    /// list before either runs.
    /// </summary>
    [SerializeField, KeyObject("key", "level")]
    private List<Category> logLevels;

    public Log()


    {
    }

    /// <summary>
    /// Holds at most five formatted error lines, oldest first, because AddText appends and then
    /// trims from the front. Being static, it outlives a destroyed instance, though nothing is
    /// added while no instance is registered.
    /// </summary>
    public static readonly LinkedList<string> LastErrors = new LinkedList<string>();

    /// <summary>
    /// Raised with the error code and the raw message rather than the timestamped line. It fires
    /// only for the first five errors, and before the instance check, so listeners hear errors even
    /// when no Log exists.
    /// </summary>
    public static event Action<ErrorCode, string> ErrorLogged;

    /// <summary>
    /// Returns the stored list itself, so edits made by callers change the levels directly.
    /// </summary>
    public List<Category> LogLevels
    {
        get { return logLevels; }
    }

    /// <summary>
    /// Reads false and drops writes while no instance is registered, since HasInstance checks only
    /// the stored static reference and does not search the scene.
    /// </summary>
    public static bool LogEverything
    {
        get { return Log.HasInstance() && Log.Instance.logEverything; }
        set { if (Log.HasInstance()) Log.Instance.logEverything = value; }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset. Assigning a new list
    /// discards any inspector edits, and every known category is then added at Warn. GUI.Message is
    /// passed twice, but the second call finds the first entry and updates it, so each key appears
    /// once.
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
        SetLogLevel("Audio.Warning", Level.Warn);
        SetLogLevel("BackButton", Level.Warn);
        SetLogLevel("Card", Level.Warn);
        SetLogLevel("Card.Viewed", Level.Warn);
        SetLogLevel("Camera", Level.Warn);
        SetLogLevel("Campaign", Level.Warn);
        SetLogLevel("Cutscene", Level.Warn);
        SetLogLevel("Cloud", Level.Warn);
        SetLogLevel("Debug", Level.Warn);
        SetLogLevel("Debug.CompleteLevel", Level.Warn);
        SetLogLevel("Deck", Level.Warn);
        SetLogLevel("Dialogue", Level.Warn);
        SetLogLevel("Dialog.Panel", Level.Warn);
        SetLogLevel("Effects", Level.Warn);
        SetLogLevel("Everyplay", Level.Warn);
        SetLogLevel("Facebook", Level.Warn);
        SetLogLevel("Fade", Level.Warn);
        SetLogLevel("Food", Level.Warn);
        SetLogLevel("FightButton", Level.Warn);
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
        SetLogLevel("GUI.Level.Pause", Level.Warn);
        SetLogLevel("GUI.Level.Preview", Level.Warn);
        SetLogLevel("GUI.Map", Level.Warn);
        SetLogLevel("GUI.Message", Level.Warn);
        SetLogLevel("GUI.Notification", Level.Warn);
        SetLogLevel("GUI.Offer", Level.Warn);
        SetLogLevel("GUI.PlaceTroll", Level.Warn);
        SetLogLevel("GUI.Popup", Level.Warn);
        SetLogLevel("GUI.Progress", Level.Warn);
        SetLogLevel("GUI.Quest", Level.Warn);
        SetLogLevel("GUI.Settings", Level.Warn);
        SetLogLevel("GUI.Social", Level.Warn);
        SetLogLevel("GUI.Shop", Level.Warn);
        SetLogLevel("GUI.Tab", Level.Warn);
        SetLogLevel("GUI.TabController", Level.Warn);
        SetLogLevel("GUI.Trollopedia", Level.Warn);
        SetLogLevel("Horde", Level.Warn);
        SetLogLevel("Input", Level.Warn);
        SetLogLevel("Input.Drag", Level.Warn);
        SetLogLevel("Invite", Level.Warn);
        SetLogLevel("Leaderboards", Level.Warn);
        SetLogLevel("Level.Victory", Level.Warn);
        SetLogLevel("Level.Defeat", Level.Warn);
        SetLogLevel("Level.Stats", Level.Warn);
        SetLogLevel("Localization", Level.Warn);
        SetLogLevel("Map", Level.Warn);
        SetLogLevel("Map.Camera", Level.Warn);
        SetLogLevel("Message", Level.Warn);
        SetLogLevel("BrimedorUser", Level.Warn);
        SetLogLevel("Multiplayer", Level.Warn);
        SetLogLevel("Net", Level.Warn);
        SetLogLevel("Notification", Level.Warn);
        SetLogLevel("Offer", Level.Warn);
        SetLogLevel("Particles", Level.Warn);
        SetLogLevel("Pickup", Level.Warn);
        SetLogLevel("Pickable", Level.Warn);
        SetLogLevel("PlayGameServices", Level.Warn);
        SetLogLevel("Progress", Level.Warn);
        SetLogLevel("Pool", Level.Warn);
        SetLogLevel("Pool.Instantiate", Level.Warn);
        SetLogLevel("Pool.Destroy", Level.Warn);
        SetLogLevel("Push", Level.Warn);
        SetLogLevel("Push.Editor", Level.Warn);
        SetLogLevel("Push.IOS", Level.Warn);
        SetLogLevel("Push.Android", Level.Warn);
        SetLogLevel("PromoCode", Level.Warn);
        SetLogLevel("Quest", Level.Warn);
        SetLogLevel("Recruit", Level.Warn);
        SetLogLevel("Resources", Level.Warn);
        SetLogLevel("Scene", Level.Warn);
        SetLogLevel("ScriptedLevel", Level.Warn);
        SetLogLevel("Settings", Level.Warn);
        SetLogLevel("Social", Level.Warn);
        SetLogLevel("Social.Map", Level.Warn);
        SetLogLevel("Social.Map.GUI", Level.Warn);
        SetLogLevel("Score", Level.Warn);
        SetLogLevel("Shadow", Level.Warn);
        SetLogLevel("Shop", Level.Warn);
        SetLogLevel("Shop.EditorShop", Level.Warn);
        SetLogLevel("Shop.IOSShop", Level.Warn);
        SetLogLevel("Shop.AndroidShop", Level.Warn);
        SetLogLevel("Shop.AmazonShop", Level.Warn);
        SetLogLevel("Shop.WindowsPhoneStore", Level.Warn);
        SetLogLevel("Shop.WindowsMetroStore", Level.Warn);
        SetLogLevel("ShopOffer", Level.Warn);
        SetLogLevel("Stage.Background", Level.Warn);
        SetLogLevel("Storage", Level.Warn);
        SetLogLevel("Tag", Level.Warn);
        SetLogLevel("Tip", Level.Warn);
        SetLogLevel("Tutorial", Level.Warn);
        SetLogLevel("Trollopedia", Level.Warn);
        SetLogLevel("Twitter", Level.Warn);
        SetLogLevel("Upgrade", Level.Warn);
        SetLogLevel("Windows", Level.Warn);
    }

    /// <summary>
    /// Serializable so Unity can store the list with the scene. Key is compared by exact,
    /// case-sensitive string equality in SetLogLevel and UpdateCategory.
    /// </summary>
    [Serializable]
    public class Category
    {
        // The categories that callers name through constants rather than string literals.
        public const string Game = "Game";
        public const string GUI = "GUI";
        public const string Multiplayer = "Multiplayer";
        public const string Twitter = "Twitter";
        public const string Upgrade = "Upgrade";

        [SerializeField]
        private string key;
        [SerializeField]
        private Log.Level level;

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public Log.Level Level
        {
            get { return level; }
            set { level = value; }
        }
    }

    /// <summary>
    /// Ordered Info, Warn, Error, but ShouldLog tests for equality only, so the ordering is not
    /// used for filtering here.
    /// </summary>
    [SerializeField]
    public enum Level
    {
        Info,
        Warn,
        Error
    }

    #region Public interface
    public static void Info(string category, string message, UnityEngine.Object context = null)
    {
    }
    /// <summary>
    /// Seconds since startup are rounded to three decimals, then the category is left-aligned in
    /// ten columns and is never cut short. For example, 12.3456 s with category GUI gives 12.346,
    /// then GUI plus seven padding spaces, a separator space and the message.
    /// </summary>
    private static string ToLine(string category, string message)
    {
        return string.Format("{0:0.000} {1,-10} {2}", Time.realtimeSinceStartup, category, message);
    }
    /// <summary>
    /// Answers from the level alone and ignores the category, so only Error yields true for any
    /// category.
    /// </summary>
    public static bool ShouldLog(string category, Level level)
    {
        return level == Level.Error;
    }

    public static void Warn(string category, string message, UnityEngine.Object context = null)
    {
    }
    public static void Warn(string category, ErrorCode errorCode, string message, string parameter = null, UnityEngine.Object context = null)
    {
    }
    public static void WarnNullRef(string category, string parameter, UnityEngine.Object context = null)
    {
    }

    /// <summary>
    /// Delegates with a null parameter, so the analytics event is sent without a Parameter field.
    /// </summary>
    public static void Error(string category, ErrorCode errorCode, string message, UnityEngine.Object context = null)
    {
        Error(category, errorCode, message, null, context);
    }

    /// <summary>
    /// The parameter name goes both into the message and into the separate parameter, so analytics
    /// records it under Parameter. For example, "deck" produces the message "Null reference to
    /// deck.".
    /// </summary>
    public static void ErrorNullRef(string category, string parameter, UnityEngine.Object context = null)
    {
        Error(category, ErrorCode.NullReference, "Null reference to " + parameter + ".", parameter, context);
    }
    /// <summary>
    /// Reporting and printing are independent here: analytics and listeners depend only on the
    /// counter, while console output and history depend only on the instance.
    /// </summary>
    public static void Error(string category, ErrorCode errorCode, string message, string parameter, UnityEngine.Object context = null)
    {
        // The counter increments on every error, so after five calls neither analytics nor the
        // listeners hear again until the domain reloads; a static counter lets errors raised
        // before any Log instance still count.
        if (errorsReported++ < MaxErrorsToReportToAnalytics) // using static var because instance might also be null 
        {
            // A destroyed context counts as null and reports "Unknown".
            if (parameter == null)
                Analytics.LogEvent("Error", "ErrorCode", errorCode.ToString(), "Category", category, "Object", context ? context.name : "Unknown");
            else
                Analytics.LogEvent("Error", "ErrorCode", errorCode.ToString(), "Category", category, "Parameter", parameter, "Object", context ? context.name : "Unknown");
            // Listeners run synchronously inside this call, so an exception thrown by one
            // propagates out of Error and skips the printing below.
            if (ErrorLogged != null)
                ErrorLogged(errorCode, message);
        }

        // Without a registered instance, the error has been counted and possibly reported but is
        // neither printed nor kept in LastErrors.
        if (!Log.HasInstance())
            return;

        string text = ToLine(category, message);
        // The console receives the timestamped line, whereas listeners got only the raw message.
        Debug.LogError(text);
        AddText(text);
    }
    private static void AddText(string text)
    {
        if (!Log.HasInstance())
            return;
        LastErrors.AddLast(text);
        // Trimming happens after adding, so the count briefly reaches six and settles back at
        // five. The sixth error pushes out the first.
        if (LastErrors.Count > 5) // saving only 5 last errors
        {
            LastErrors.RemoveFirst();
        }
    }
    #endregion

    #region Helpers
    private Log.Level GetLogLevel(string category)
    {
        return Log.Level.Error;
    }
    /// <summary>
    /// Find-or-add by exact key: an existing entry is updated in place and a new key is appended at
    /// the end. List order therefore follows first insertion.
    /// </summary>
    private void SetLogLevel(string category, Level level)
    {
        Category thisCategory = logLevels.Find(l => l.Key == category);
        if (thisCategory != null)
        {
            thisCategory.Level = level;
        }
        else
        {
            logLevels.Add(new Category {Key = category, Level = level});
        }
    }
    #endregion

    /// <summary>
    /// Matches entries by key rather than by reference, so a copied Category still updates the
    /// stored entry. The loop stops at the first match, and an unknown key changes nothing and adds
    /// nothing. A null currentCategory throws as soon as the list holds any entry.
    /// </summary>
    public void UpdateCategory(Category currentCategory, Level info)
    {
        foreach (var category in LogLevels)
        {
            if (category.Key == currentCategory.Key)
            {
                category.Level = info;
                break;
            }
        }
    }
}

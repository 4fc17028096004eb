/*
 * Keeps achievement progress as fractions stored in GameProgress and raises static events when
 * progress changes, when an achievement unlocks, and when GPGManager's unlock-succeeded event
 * fires. ReportAchievement turns a raw count into a fraction of the achievement's target and drops
 * any report that does not raise stored progress. ReportAchievementProgress then clamps, stores,
 * marks GameProgress dirty and fires the events. Every reporting path needs a GameProgress
 * singleton instance.
 */
using Prime31;
using System;

[Serializable]
public class AchievementService : ServiceSingleton<AchievementService>
{
    public static event Action AchievementsLoaded;

    public static event Action<AchievementDesc> AchievementUpdated;

    public static event Action<AchievementDesc> AchievementUnlocked;

    private bool vikingKilledInFirstColumnReported;

    protected override void InitializeService()
    {
        // Every unlock-succeeded callback from GPGManager is forwarded as AchievementsLoaded; the
        // id and flag it carries are ignored.
        GPGManager.unlockAchievementSucceededEvent += OnAchievementsLoaded;
    }

    public static void MarkAsViewed(AchievementDesc currentAchievement)
    {
        Singleton<GameProgress>.Instance.MarkAchievementAsViewed(currentAchievement);
    }

    /// <summary>
    /// Views each pending entry and calls SetDirty once at the end, only if at least one entry was
    /// present, so an empty list saves nothing.
    /// </summary>
    public static void MarkAllRewardsAsViewed()
    {
        bool dirty = false;
        for (int i = 0; i < GameProgress.AchievementsNotViewed.Count; i++)
        {
            var achievementData = GameProgress.AchievementsNotViewed[i];
            Log.Info("Achievements", "Marking " + achievementData.Name + " as viwed", Singleton<AchievementService>.Instance);
            achievementData.View();
            dirty = true;
        }
        if (dirty)
        {
            Singleton<GameProgress>.Instance.SetDirty();
        }
    }

    public void ReportVikingKilledInFirstColumn()
    {
        // The flag is set before reporting, so later calls on this instance return at once even
        // when the report itself returned false.
        if (vikingKilledInFirstColumnReported)
        {
            return;
        }

        vikingKilledInFirstColumnReported = true;
        ReportAchievement(AchievementRegistry.KillVikingInFirstColumn, 1);
    }

    /// <summary>
    /// Returns true only when this report unlocks the achievement; null input, a missing
    /// GameProgress or an empty name log an error and return false.
    /// </summary>
    public bool ReportAchievement(AchievementDesc achievement, int count)
    {
        if (achievement == null)
        {
            LogErrorNullRef("Achievements", "achievement", this);
            return false;
        }
        if (!Singleton<GameProgress>.HasInstance())
        {
            LogErrorNullRef("Achievements", "GameProgress", this);
            return false;
        }
        string name = achievement.Name;
        if (string.IsNullOrEmpty(name))
        {
            LogErrorNullRef("Achievements", "achievementname", this);
            return false;
        }
        float achievementProgress = Singleton<GameProgress>.Instance.GetAchievementProgress(name);
        int target = achievement.Count;
        // This achievement's target is the live star total rather than its fixed Count.
        if (achievement == AchievementRegistry.AllStarsReceived)
        {
            target = GameProgress.StarsTotal;
        }

        // A zero target is treated as 1, so any positive count completes the achievement instead
        // of dividing by zero.
        if (target == 0)
        {
            target = 1;
        }
        // Example: Count 10 and count 4 give 0.4; if 0.5 is already stored the call returns false
        // and nothing is saved or fired.
        var percentComplete = (float)count / (float)target;
        if (percentComplete <= achievementProgress)
        {
            return false;
        }
        return ReportAchievementProgress(achievement, percentComplete);
    }

    private void FireAchievementUpdated(AchievementDesc achievement)
    {
        if (AchievementUpdated != null)
        {
            AchievementUpdated(achievement);
        }
    }

    private bool ReportAchievementProgress(AchievementDesc achievement, float newPercentComplete)
    {
        // Counts above the target give fractions over 1, which are capped at 1 here.
        newPercentComplete = UnityEngine.Mathf.Clamp01(newPercentComplete);
        bool result = Singleton<GameProgress>.Instance.SetAchievementProgress(achievement, newPercentComplete);
        // Saving and AchievementUpdated happen on every accepted report; analytics and
        // AchievementUnlocked follow only when SetAchievementProgress returns true.
        Singleton<GameProgress>.Instance.SetDirty();
        FireAchievementUpdated(achievement);
        if (result)
        {
            string name = achievement.Name;
            Analytics.LogEvent("AchievementCompleted", "Name", name);
            FireAchievementUnlocked(achievement);
        }
        return result;
    }

    private void FireAchievementUnlocked(AchievementDesc achievement)
    {
        if (AchievementUnlocked != null)
        {
            AchievementUnlocked(achievement);
        }
    }

    private void OnAchievementsLoaded(string achievementId, bool newlyUnlocked)
    {
        FireAchievementsLoaded();
    }

    private void FireAchievementsLoaded()
    {
        if (AchievementsLoaded != null)
        {
            AchievementsLoaded();
        }
    }

    public void Clear()
    {
        // Only logs a warning; no achievement state is changed.
        LogWarn("Debug", "Cannot reset GameCenter on this platform.", null);
    }
}

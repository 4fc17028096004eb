/*
 * Tracks achievement progress in GameProgress and unlocks achievements through Play Game Services
 * once a reported count reaches its target. ReportAchievement is the one place that turns a count
 * into a stored fraction, and each change it makes marks GameProgress dirty. The
 * achievementsLoaded event is raised each time the Play Games manager reports a successful unlock.
 */
using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

[Serializable]
public class Achievements : ServiceSingleton<Achievements>
{
    #region events

    public static event Action achievementsLoaded;

    #endregion //events

    public List<GPGLeaderboardMetadata> leaderboards;

    protected override void InitializeService()
    {
        GPGManager.unlockAchievementSucceededEvent += OnAchievementsLoaded;
    }

    public static void MarkAllRewardsAsTaken()
    {
        bool setAsDirty = false;
        // Views every unviewed achievement, but marks GameProgress dirty only once and only if the
        // list was non-empty.
        foreach (AchievementData achievement in GameProgress.AchievementsNotViewed)
        {
            achievement.View();
            setAsDirty = true;
        }

        if (setAsDirty)
        {
            Singleton<GameProgress>.Instance.SetDirty();
        }
    }

    #region SPECIAL CASE REPORTING

    /// <summary>
    /// Guard kept per instance, so the first-column report is sent at most once while this service
    /// lives; the flag is not saved.
    /// </summary>
    private bool vikingKilledInFirstColumnReported;

    public void ReportVikingKilledInFirstColumn()
    {
        if (vikingKilledInFirstColumnReported) return;
        vikingKilledInFirstColumnReported = true;
        ReportAchievement(AchievementRegistry.KillVikingInFirstColumn, 1);
    }

    #endregion

    #region ReportAchievements

    /// <summary>
    /// Returns true only when this call completes the achievement. The count is a running total,
    /// not an increment. With Count 10 and current progress 0.2, count 4 stores 0.4 and returns
    /// false, while count 10 stores 1, unlocks and returns true.
    /// </summary>
    public bool ReportAchievement(AchievementDesc desc, int count)
    {
        if (!desc)
        {
            LogErrorNullRef("Achievements", "desc", this);
            return false;
        }

        if (!GameProgress.HasInstance())
        {
            LogErrorNullRef("Achievements", "GameProgress", this);
            return false;
        }

        var achievementname = desc.name;
        if (string.IsNullOrEmpty(achievementname))
        {
            LogErrorNullRef("Achievements", "achievementname", this);
            return false;
        }

        var currentProgress = GameProgress.Instance.GetAchievementProgress(achievementname);
        var maxProgressCount = desc.Count;
        // The all-stars target comes from the live star total, not from the descriptor.
        if (desc == AchievementRegistry.AllStarsReceived)
        {
            maxProgressCount = GameProgress.StarsTotal;
        }
        if (count >= maxProgressCount && currentProgress < 1f)
        {
            GameProgress.SetAchievementProgress(achievementname, 1f);
            PlayGameServices.unlockAchievement(desc.AchievementAndroidId, true);
            Analytics.LogEvent("AchievementCompleted", "Name", achievementname);
            GameProgress.Instance.SetDirty();
            return true;
        }

        // Prevents the division below. An uncompleted zero-target achievement was already unlocked
        // above, since any count is >= 0.
        if (maxProgressCount == 0)
            return false;

        var progress = (float) count/(float) maxProgressCount;
        // Progress only moves forward, so a report that is lower or equal is ignored.
        if (progress <= currentProgress)
            return false;

        GameProgress.SetAchievementProgress(achievementname, progress);
        GameProgress.Instance.SetDirty();
        return false;
    }

    #endregion // ReportAchievements

    private void OnAchievementsLoaded(string achievementId, bool newlyUnlocked)
    {
        if (achievementsLoaded != null)
        {
            achievementsLoaded();
        }
    }

    #region Cleanup

    public void Clear()
    {
        // nothing yet
    }

    #endregion //Cleanup
}

/*
 * Debug panel that shows the current Stage's round, horde level label and star count, and lets a
 * tester step the round up or down. Each step switches the stage to the forest horde entry,
 * changes Round, then recomputes the horde level from the new round and writes it as the player's
 * score on three leaderboards.
 */
using UnityEngine;

public class DebugHordePanel : MonoBehaviour
{
    [SerializeField]
    private IntLabel round;

    [SerializeField]
    private IntLabel level;

    [SerializeField]
    private IntLabel stars;

    /// <summary>
    /// Instance handlers that forward UI events to the static Inc and Dec.
    /// </summary>
    void OnIncrease()
    {
        Inc();
    }

    void OnDecrease()
    {
        Dec();
    }

    private void Update()
    {
        // Labels are refreshed only while a Stage exists and has a Current entry, so the panel
        // does nothing outside a stage.
        if (PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.Current != null)
        {
            round.Value = PausableSingleton<Stage>.Instance.Round;
            level.Value = PausableSingleton<Stage>.Instance.HordeLevelLabel;
            stars.Value = PausableSingleton<Stage>.Instance.HordeLevelStarsCount;
        }
    }


    /// <summary>
    /// Round is changed before the scores are written, so every leaderboard receives
    /// HordeStage.Level for the new round. Example: round 4 becomes 5, and HordeStage.Level(5) is
    /// posted three times.
    /// </summary>
    public static void Inc()
    {
        PausableSingleton<Stage>.Instance.Current = StageRegistry.Forest_Horde;
        PausableSingleton<Stage>.Instance.Round += 1;
        LeaderboardService.Get(PausableSingleton<Stage>.Instance.Level.LoaderboardId, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
        LeaderboardService.Get(TrollsModel.LeaderboardId.ValhallaAllTime, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
        LeaderboardService.Get(TrollsModel.LeaderboardId.ValhallaCurrent, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
    }

    /// <summary>
    /// Mirror of Inc with the same ordering: decrement first, then post HordeStage.Level of the new
    /// round to the same three leaderboards.
    /// </summary>
    public static void Dec()
    {
        PausableSingleton<Stage>.Instance.Current = StageRegistry.Forest_Horde;
        PausableSingleton<Stage>.Instance.Round -= 1;
        LeaderboardService.Get(PausableSingleton<Stage>.Instance.Level.LoaderboardId, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
        LeaderboardService.Get(TrollsModel.LeaderboardId.ValhallaAllTime, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
        LeaderboardService.Get(TrollsModel.LeaderboardId.ValhallaCurrent, true).MyScore = HordeStage.Level(PausableSingleton<Stage>.Instance.Round);
    }
}

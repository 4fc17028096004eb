/*
 * Builds a grid of achievement rows from the registry once game progress has loaded, skipping
 * hidden and deactivated entries, and keeps the rows current. An update to one achievement
 * refreshes only its row, while re-enabling the list refreshes every row. Each refresh also
 * rewrites the count label. The started flag stops updates before the grid exists and stops the
 * grid from being built twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TrollsModel;

public class AchievementList : MonoBehaviour {

    [SerializeField] StretchGridLayout grid;
    [SerializeField] GameObject prefab;

    [SerializeField] ObjectFormatLabel countLabel;

    bool started;        // have we been started yet?

    public void OnEnable () {
        Analytics.LogTimedEvent("ViewAchievements");

        if (started) {
            UpdateLayout(null);
        }
    }

    public void OnDisable() {
        Analytics.LogEndTimedEvent("ViewAchievements");
    }

    void OnDestroy() {
        AchievementService.AchievementUpdated -= AchievementUpdated;
    }

    public IEnumerator Start() {
        // Waits a single frame when progress is missing or not yet loaded; there is no loop, so
        // creation goes ahead after that frame either way.
        if (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded ) {
            yield return null;
        }

        if (!started) {
            started = true;
            // Removing the handler before adding it keeps it from being registered twice.
            AchievementService.AchievementUpdated -= AchievementUpdated;
            AchievementService.AchievementUpdated += AchievementUpdated;
            CreateLayout();
        }
    }

    void AchievementUpdated(AchievementDesc desc) {
        UpdateLayout(desc);
    }

	void CreateLayout() {
        for (int i = 0; i < AchievementRegistry.Items.Count; i++) {
            AchievementDesc desc = AchievementRegistry.Items[i];
            if (desc.IsHidden  || desc.Deactivated) continue;
            AchievementItem tmp = grid.CreateItem<AchievementItem>(prefab);
            tmp.gameObject.name = desc.Name;
            tmp.UpdateLayout(desc);
        }

        grid.Reposition();

        // The label receives the achieved count and the fixed value 27 as its format arguments.
        countLabel.Value = new object[] { GameProgress.AchievementsAchievedCount, 27 };
    }

    void UpdateLayout(AchievementDesc desc) {
        if (!started) return;

        for (int i = 0; i < grid.Items.Count; i++) {
            GameObject go = grid.Items[i];
            AchievementItem item = go.GetComponent<AchievementItem>();
            if (item != null) {
                if (desc == null || item.Desc == desc) {    // Only update the specific achievement passed in. If none passed, then update all
                    item.UpdateLayout();
                }
            }
        }

        countLabel.Value = new object[] { GameProgress.AchievementsAchievedCount, 27 };
    }
}

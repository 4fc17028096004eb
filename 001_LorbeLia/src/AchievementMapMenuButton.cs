/*
 * Shows the number of unviewed achievements as a counter on a navigation button, and loads a
 * configured scene on request. The counter refreshes on enable, when settings load or reset, and
 * whenever any achievement updates. It is written only once game progress exists and has loaded.
 */
using UnityEngine;

public class AchievementMapMenuButton : MonoBehaviour {

	[SerializeField] NavButton navButton;
    [SerializeField] SceneLoad sceneToLoad;

	/// <summary>
	/// Unity calls Reset in the editor; here it fills the button reference from the same object.
	/// </summary>
	public void Reset() {
		navButton = GetComponent<NavButton>();
	}

	public void Start () {
		GameProgress.Reset -= OnSettingsLoaded;
		GameProgress.Reset += OnSettingsLoaded;

		if (Singleton<GameProgress>.HasInstance()) {
			Singleton<GameProgress>.Instance.ListenForSettingsLoaded(OnSettingsLoaded);
		}

        AchievementService.AchievementUpdated -= OnAchievementUpdated;
        AchievementService.AchievementUpdated += OnAchievementUpdated;

    }

    void OnDestroy() {
        GameProgress.Reset -= OnSettingsLoaded;
        AchievementService.AchievementUpdated -= OnAchievementUpdated;
    }

    private void OnAchievementUpdated(AchievementDesc desc) {
        UpdateLayout();
    }

    void OnSettingsLoaded() {
		UpdateLayout();
	}

	public void OnEnable () {
		UpdateLayout();
	}

	void UpdateLayout() {
        if (Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.Loaded ) {
            navButton.TagCounter = GameProgress.AchievementsNotViewedCount;
        }
	}

    public void LoadScene() {
        sceneToLoad.Load(this, null);
    }
}

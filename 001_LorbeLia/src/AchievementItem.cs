/*
 * Renders one achievement row: title, description, icon, progress fill and a 'new' marker, driven
 * by the achievement's description plus its saved state and progress in game progress. Each of the
 * three serialized UI states lists the objects to show for available, in progress or achieved, and
 * the icon alpha to fade to. Switching states deactivates the previous set before activating the
 * new one. Enabling the row marks its achievement as viewed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TrollsModel;

public class AchievementItem : MonoBehaviour {

    [SerializeField] UILabel titleLabel;
    [SerializeField] UILabel descriptionLabel;
    [SerializeField] UISprite icon;
    [SerializeField] UISprite progressForeground;
    [SerializeField] FloatLabel progressLabel;
    [SerializeField] GameObject newContent;

    [SerializeField] AchievementUIState achieved;
    [SerializeField] AchievementUIState inProgress;
    [SerializeField] AchievementUIState available;
	
	/// <summary>
	/// The last applied state, compared in UpdateLayout so objects are toggled only when the state
	/// actually changes; it is null until the first layout.
	/// </summary>
	AchievementUIState currentState;

	AchievementDesc currentAchievement;

	public AchievementDesc Desc {
		get { return currentAchievement; }
		set { currentAchievement = value; }
	}

    public void OnEnable() {
        if (currentAchievement != null) {
            AchievementService.MarkAsViewed(currentAchievement);
        }
    }

    /// <summary>
    /// Serializable so that each state's object list and alpha can be set in the inspector.
    /// </summary>
    [Serializable]
    public class AchievementUIState {

        [SerializeField] List<GameObject> gameObjects;
        public List<GameObject> GameObjects { get { return gameObjects; } set { gameObjects = value; } }

        [SerializeField] float iconAlpha;
        public float IconAlpha { get { return iconAlpha; } set { iconAlpha = value; } }

        public void Activate(UISprite icon) {
            Toggle(true, GameObjects);
            // Fades the icon to this state's alpha over 0.1 seconds.
            TweenAlpha.Begin(icon.gameObject, 0.1f, IconAlpha);
        }

        public void Deactivate() {
            Toggle(false, GameObjects);
        }

        public void Toggle(bool toggle, List<GameObject> gos) {
            foreach (GameObject go in gos) {
                NGUITools.SetActive(go, toggle);
            }
        }
    }


    public void UpdateLayout() {
		if(currentAchievement == null) {
			Log.WarnNullRef("GUI", "Desc", this);
			return;
		}

		AchievementData achievementData;
		// An achievement with no saved entry is shown as available with zero progress.
		if ( GameProgress.AchievementMap.TryGetValue(currentAchievement.Name, out achievementData) ) {
			UpdateLayout(achievementData.State, achievementData.Progress);
			
		} else {
			UpdateLayout(AchievementData.AchievementState.Available, 0f);
		}
    }

	public void UpdateLayout(AchievementDesc achievementDesc) {
		currentAchievement = achievementDesc;
		UpdateLayout();
	}

    public void UpdateLayout(AchievementData data) {
		// The data's name must match a registry entry, because the layout below reads the title,
		// text and sprite from that description.
		currentAchievement = AchievementRegistry.FindByName(data.Name);
        UpdateLayout(data.State, data.Progress);
    }

    void UpdateLayout(AchievementData.AchievementState achievementState, float progress) {
        AchievementUIState newState = null;

        switch (achievementState) {
            case AchievementData.AchievementState.Available: {
                    newState = available;
                    break;
                }
            case AchievementData.AchievementState.InProgress: {
                    newState = inProgress;
                    break;
                }
            case AchievementData.AchievementState.Achieved: {
                    newState = achieved;
                    break;
                }
            case AchievementData.AchievementState.Viewed: {
                    newState = achieved;
                    break;
                }
        }

        titleLabel.text = currentAchievement.Title;
        // States other than achieved show the separate unachieved text.
        descriptionLabel.text = newState == achieved ? currentAchievement.Description : currentAchievement.UnachievedDescription;
        icon.UpdateSpriteName(currentAchievement.Sprite);
        // Progress goes straight into the sprite's fill amount, so it is used as a fraction; for
        // example, 0.5 fills half the bar.
        float targetProgress = progress;
        progressForeground.fillAmount = targetProgress;
        progressLabel.Value = targetProgress;

        Log.Info("Achievements", "Updating " + currentAchievement.Name + " with: " + newState + " and achievementState = " + achievementState, this);

        // The marker shows for Achieved but not for Viewed: both map to the achieved UI state, but
        // Viewed has already been seen.
        NGUITools.SetActive(newContent, (newState == achieved) && achievementState != AchievementData.AchievementState.Viewed);

        if (newState != currentState) {
            if (currentState != null) {
                currentState.Deactivate();
            }

            currentState = newState;

            if (currentState != null) {
                currentState.Activate(icon);
            }
        }
    }
}

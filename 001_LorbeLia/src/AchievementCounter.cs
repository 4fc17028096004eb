/*
 * Shows the achieved count over the registry's total, for example 3/27, refreshed on Start and
 * whenever the object is enabled.
 */
using UnityEngine;

public class AchievementCounter : MonoBehaviour {

	public UILabel label;



	/********************************************************************
	 * Lifecycle
	 *********************************************************************/	

	void Start () {
		UpdateLayout();
	}

	void OnEnable () {
		UpdateLayout();
	}

	void UpdateLayout () {
		label.text = GameProgress.AchievementsAchievedCount + "/" + AchievementRegistry.Items.Count;
	}
}

/*
 * Singleton panel holding an achievement row and an FSM state name. It forwards its continue click
 * to whatever action a caller assigned to OnContinueEvent, and logs an error when none is set.
 */
using System;
using UnityEngine;
using TrollsModel;

public class AchievementPanel : Singleton<AchievementPanel> {

	[SerializeField] AchievementItem achievementItem;
	[SerializeField] FSMStateName state;

	public Action OnContinueEvent;

	public AchievementItem AchievementItem {
		get {
			return achievementItem;
		}
		set {
			achievementItem = value;
		}
	}

	public FSMStateName State {
		get {
			return state;
		}
		set {
			state = value;
		}
	}

	public void OnContinueClick() {
		if (OnContinueEvent != null) {
			OnContinueEvent();
		} else {
			Log.Error("GUI", ErrorCode.None, "No action listener.", this.GameObject );
		}
	}
}

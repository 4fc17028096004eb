/*
 * Each update shows the time left before the level's fail time, rounded to whole seconds, so 89.6
 * seconds left becomes a span of 90 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeProgressbarState : ProgressbarState
{
	[SerializeField]
	private TimeSpanLabel timerLabel;

	public override void PausableUpdate()
	{
		this.UpdateLayout();
	}

	protected override void UpdateLayout()
	{
		float val = PausableSingleton<Stage>.Instance.Level.FailTime - PausableSingleton<Stage>.Instance.Time;
		this.timerLabel.Value = new TimeSpan(0, 0, Mathf.RoundToInt(val));
	}
}

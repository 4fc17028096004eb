/*
 * Refreshes the horde level panel when the horde round changes while its contents are shown, or
 * when activated. It does nothing per frame.
 */
using System;
using UnityEngine;

[Serializable]
public class RoundProgressbarState : ProgressbarState
{
	[SerializeField]
	private HordeLevelPanel level;

	public override void Start()
	{
		base.Start();
		GameProgress.HordeRoundChangedEvent -= this.OnRoundChanged;
		GameProgress.HordeRoundChangedEvent += this.OnRoundChanged;
	}

	private void OnRoundChanged(EndlessLevelDesc endless, int round)
	{
		if (this.level == null)
		{
			// If the panel is gone, the handler detaches itself from the static event.
			GameProgress.HordeRoundChangedEvent -= this.OnRoundChanged;
			return;
		}
		if (base.IsContentActive)
		{
			this.UpdateLayout();
		}
	}

	public override void PausableUpdate()
	{
	}

	protected override void UpdateLayout()
	{
		this.level.OnProgressBar();
	}
}

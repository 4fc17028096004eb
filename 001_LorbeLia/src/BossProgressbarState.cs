/*
 * Drives a boss health bar from stage events. A spawned viking whose class is Boss becomes the
 * tracked boss, and each PausableUpdate sets the bar to that boss's hit points divided by its
 * maximum. Killing that boss or ending the level clears the tracked boss, and with no boss tracked
 * the bar shows full. Each handler first checks the serialized bar, and if it is gone, it detaches
 * all three handlers.
 */
using System;
using UnityEngine;

[Serializable]
public class BossProgressbarState : ProgressbarState
{
	[SerializeField]
	private UIProgressBar progressBar;

	public Viking BossViking { get; set; }

	public override void Start()
	{
		base.Start();
		// Removing the handlers before adding them keeps one subscription per handler on the
		// static stage events, even when Start runs more than once.
		this.UnsubscribeStageEvents();
		Stage.LevelEndedEvent += this.InstanceOnLevelEndedEvent;
		Stage.VikingSpawned += this.InstanceOnVikingSpawned;
		Stage.VikingKilledEvent += this.InstanceOnVikingKilledEvent;
	}

	private void UnsubscribeStageEvents()
	{
		Stage.LevelEndedEvent -= this.InstanceOnLevelEndedEvent;
		Stage.VikingSpawned -= this.InstanceOnVikingSpawned;
		Stage.VikingKilledEvent -= this.InstanceOnVikingKilledEvent;
	}

	private void InstanceOnVikingKilledEvent(Viking viking)
	{
		if (this.progressBar == null)
		{
			this.UnsubscribeStageEvents();
			return;
		}
		if (this.BossViking != null && this.BossViking == viking)
		{
			// The zero lasts only until the next UpdateLayout, which shows a full bar once
			// BossViking is null.
			this.progressBar.value = 0f;
			this.BossViking = null;
		}
	}

	private void InstanceOnLevelEndedEvent(LevelDesc levelDesc, LevelEndType levelEndType)
	{
		if (this.progressBar == null)
		{
			this.UnsubscribeStageEvents();
			return;
		}
		this.BossViking = null;
	}

	private void InstanceOnVikingSpawned(Viking viking)
	{
		if (this.progressBar == null)
		{
			this.UnsubscribeStageEvents();
			return;
		}
		if (viking.Desc.Class == UnitClass.Boss)
		{
			this.BossViking = viking;
		}
	}

	public override void PausableUpdate()
	{
		this.UpdateLayout();
	}

	protected override void UpdateLayout()
	{
		if (this.BossViking != null)
		{
			float maxHitPoints = (float)this.BossViking.MaxHitPoints;
			float hitPoints = (float)this.BossViking.HitPoints;
			// For example, a boss with 250 of 1000 hit points gives a bar value of 0.25.
			this.progressBar.value = hitPoints / maxHitPoints;
		}
		else
		{
			this.progressBar.value = 1f;
		}
	}
}

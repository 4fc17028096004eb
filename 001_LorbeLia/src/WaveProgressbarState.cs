/*
 * Draws the wave progress bar and the markers along it, and signals wave start and end through the
 * stage. UpdateLayout runs on activation and on level change. It returns old markers to the pool
 * and places one marker at the start of each run of consecutive Wave spawn blocks, spanning only
 * that run's first block. Each PausableUpdate sets the bar from the stage's wave progress. Then,
 * by stage time, it marks each marker pre-started, started and ended, and tells the stage once per
 * step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WaveProgressbarState : ProgressbarState
{
	[SerializeField]
	private GameObject background;

	[SerializeField]
	private UIProgressBar progressBar;

	[SerializeField]
	private GameObject waveMarkerPrefab;

	[SerializeField]
	private Vector2 waveMarkerOffset;

	private List<WaveMarker> waveMarkers;

	public override void Start()
	{
		base.Start();
		Stage.LevelChangedEvent -= this.OnLevelChanged;
		Stage.LevelChangedEvent += this.OnLevelChanged;
	}

	public override void PausableUpdate()
	{
		this.progressBar.value = PausableSingleton<Stage>.Instance.WaveProgressPercent;
		// The list is created lazily here because PausableUpdate can run before any UpdateLayout.
		if (this.waveMarkers == null)
		{
			this.waveMarkers = new List<WaveMarker>();
		}
		float time = PausableSingleton<Stage>.Instance.Time;
		for (int i = 0; i < this.waveMarkers.Count; i++)
		{
			WaveMarker waveMarker = this.waveMarkers[i];
			// Each step fires once, guarded by its flag, and ending also requires the marker to
			// have started.
			if (waveMarker.PreStartTime <= time && !waveMarker.IsPreStarted)
			{
				waveMarker.IsPreStarted = true;
				waveMarker.PreStarted();
			}
			if (waveMarker.StartTime <= time && !waveMarker.IsStarted)
			{
				waveMarker.IsStarted = true;
				PausableSingleton<Stage>.Instance.WaveStart(waveMarker);
			}
			if (waveMarker.EndTime <= time && waveMarker.IsStarted && !waveMarker.IsEnded)
			{
				waveMarker.IsEnded = true;
				PausableSingleton<Stage>.Instance.WaveEnd(waveMarker);
			}
		}
	}

	private void OnLevelChanged(LevelDesc levelDesc)
	{
		this.UpdateLayout();
	}

	protected override void UpdateLayout()
	{
		if (!PausableSingleton<Stage>.HasInstance())
		{
			return;
		}
		LevelDesc spawnLevel = PausableSingleton<Stage>.Instance.SpawnLevel;
		if (spawnLevel == null)
		{
			return;
		}
		if (this.waveMarkers == null)
		{
			this.waveMarkers = new List<WaveMarker>();
		}
		for (int i = 0; i < this.waveMarkers.Count; i++)
		{
			WaveMarker waveMarker = this.waveMarkers[i];
			if (waveMarker != null)
			{
				Stage.WaveEnded -= waveMarker.Ended;
				PoolService.Put(this.waveMarkerPrefab, waveMarker.gameObject);
			}
		}
		// Markers have already gone back to the pool and lost their handlers, so the list is
		// emptied before the rebuild.
		this.waveMarkers.Clear();
		float blockStartTime = 0f;
		// Consecutive wave blocks share one marker. A non-wave block ends the run, so the next
		// wave block starts a new marker.
		bool inWaveRun = false;
		for (int j = 0; j < spawnLevel.SpawnBlocks.Length; j++)
		{
			SpawnBlockDesc spawnBlockDesc = spawnLevel.SpawnBlocks[j];
			if (spawnBlockDesc.SpawnType == SpawnBlockType.Wave)
			{
				if (!inWaveRun)
				{
					WaveMarker waveMarker = PoolService.Get<WaveMarker>(this.waveMarkerPrefab, this.background.transform);
					waveMarker.DisableStartedSprite();
					waveMarker.StartTime = blockStartTime;
					waveMarker.EndTime = blockStartTime + spawnBlockDesc.TotalDuration;
					this.waveMarkers.Add(waveMarker);
					// This handler is added on every rebuild and removed when the marker is pooled again.
					Stage.WaveEnded -= waveMarker.Ended;
					Stage.WaveEnded += waveMarker.Ended;
					inWaveRun = true;
				}
			}
			else
			{
				inWaveRun = false;
			}
			// Every block, wave or not, advances the time, so the final sum is the level's total
			// spawn duration.
			blockStartTime += spawnBlockDesc.TotalDuration;
		}
		float totalDuration = blockStartTime;
		for (int k = 0; k < this.waveMarkers.Count; k++)
		{
			WaveMarker waveMarker = this.waveMarkers[k];
			UIWidget foregroundWidget = this.progressBar.foregroundWidget;
			Vector2 barSize = new Vector2((float)foregroundWidget.width, (float)foregroundWidget.height);
			float pixelsPerSecond = barSize.x / totalDuration;
			// With a 400 pixel bar, 100 seconds in total and a marker starting at 25 seconds, x is
			// the offset plus 200 minus 100. Later waves therefore sit further left.
			waveMarker.transform.localPosition = new Vector3((float)Mathf.RoundToInt(this.waveMarkerOffset.x + barSize.x * 0.5f - waveMarker.StartTime * pixelsPerSecond), (float)Mathf.RoundToInt(this.waveMarkerOffset.y), 0f);
		}
	}
}

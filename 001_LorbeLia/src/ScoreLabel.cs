/*
 * Drives a LabelCounter from the stage's score. On enable it jumps straight to the current score;
 * after that, score events and a per-frame read set its target value, and a level change snaps it
 * back to zero.
 */
using UnityEngine;

public class ScoreLabel : MonoBehaviour
{
	public LabelCounter scoreCounter;
	
	public void OnEnable()
	{
		if (PausableSingleton<Stage>.HasInstance())
		{
			scoreCounter.JumpToValue(PausableSingleton<Stage>.Instance.Score);
		}
		// These events are static on Stage, so subscribing works even before a Stage instance
		// exists.
		Stage.LevelChangedEvent += OnLevelChanged;
		Stage.ScoreChangedEvent += OnScoreChanged;
	}
	public void OnDisable()
	{
		Stage.LevelChangedEvent -= OnLevelChanged;
		Stage.ScoreChangedEvent -= OnScoreChanged;
	}

	private void OnScoreChanged(int score)
	{
		scoreCounter.TargetValue = score;
	}

	private void OnLevelChanged(LevelDesc obj)
	{
		scoreCounter.JumpToValue(0);
	}

	public void Update()
	{
		if (PausableSingleton<Stage>.HasInstance())
		{
			scoreCounter.TargetValue = PausableSingleton<Stage>.Instance.Score;
		}
	}
}

using System;
using UnityEngine;

/// <summary>
/// A stage that a quest can pick, with its weight.
/// </summary>
[Serializable]
public class StageEntry : WeightedEntry
{
	[RequiredField, SerializeField]
	private StageDesc stage;

	public StageDesc Stage
	{
		get { return stage; }
		set { stage = value; }
	}

	public override bool IsValid
	{
		// Always valid in the editor; at runtime, only once the player has unlocked the stage.
		get { return !Application.isPlaying || (Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.IsStageUnlocked(Stage)); }
	}
}

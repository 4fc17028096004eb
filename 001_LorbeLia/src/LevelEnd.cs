using System;
using System.Collections;

/// <summary>
/// Where the game goes when a level is over: back to the map (or the menu for a campaign without
/// one), a retry, the next stage or the next horde round.
/// </summary>
public static class LevelEnd
{
	/// <summary>
	/// Tells everyone that the level ended: first that its gameplay ended, then its result.
	/// </summary>
	public static void Notify(LevelEndType levelEndType)
	{
		Stage.NotifyLevelGameplayEnded(levelEndType);
		Stage.NotifyLevelEnded(levelEndType);
		Analytics.LogEndTimedEvent("PlayLevel");
	}

	public static void HideAndGoToMapOrMenu()
	{
		Stage stage = PausableSingleton<Stage>.Instance;
		stage.StartCoroutine(Hide(() =>
		{
			// The level's screens (victory, play) close with it.
			Singleton<MainGUIFSM>.Instance.Go("PlayFSM", "Off");
			Singleton<MainGUIFSM>.Instance.Go("MainFSM", stage.Current.Campaign.HasMap ? "Map" : "Menu");
		}));
	}

	/// <summary>
	/// Plays the level again on the same background.
	/// </summary>
	public static void HideAndRetry()
	{
		Stage stage = PausableSingleton<Stage>.Instance;
		stage.DestroyUnitsAndAbilities();
		stage.Play(true);
	}

	public static void GoToNextStage(StageDesc nextStage)
	{
		PausableSingleton<Stage>.Instance.StartCoroutine(Hide(() =>
		{
			PausableSingleton<Stage>.Instance.Current = nextStage;
			Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
		}));
	}

	/// <summary>
	/// The round was already counted when the level was won.
	/// </summary>
	public static void GoToNextRound()
	{
		Stage stage = PausableSingleton<Stage>.Instance;
		stage.DestroyAll();
		stage.StartCoroutine(stage.FadeAndPlay(false));
	}

	/// <summary>
	/// Fades out, clears the stage, goes on and fades back in.
	/// </summary>
	private static IEnumerator Hide(Action then)
	{
		Stage stage = PausableSingleton<Stage>.Instance;
		yield return stage.StartCoroutine(Singleton<FadeToBlack>.Instance.HideGame());
		stage.Stop();
		stage.DestroyAll();
		then();
		yield return stage.StartCoroutine(Singleton<FadeToBlack>.Instance.ShowGame());
	}
}

using System.Collections;

/// <summary>
/// The lost level: records the result and shows the defeat panel.
/// </summary>
public class LevelDefeat : Singleton<LevelDefeat>
{
	public IEnumerator Do()
	{
		LevelEnd.Notify(LevelEndType.Defeat);
		Singleton<DefeatPanel>.Instance.Go();
		yield break;
	}
}

using System.Collections;

/// <summary>
/// The won level: records the result and shows the victory panel.
/// </summary>
public class LevelVictory : Singleton<LevelVictory>
{
	public IEnumerator Do()
	{
		LevelEnd.Notify(LevelEndType.Victory);
		Singleton<VictoryPanel>.Instance.Go();
		yield break;
	}
}

using System.Collections;

/// <summary>
/// The level restarted from the pause panel: counted as lost, then played again.
/// </summary>
public class LevelRetry : Singleton<LevelRetry>
{
	public IEnumerator Do()
	{
		LevelEnd.Notify(LevelEndType.Retry);
		LevelEnd.HideAndRetry();
		yield break;
	}
}

using System.Collections;

/// <summary>
/// The level given up from the pause panel: counted as lost, back to the map or menu.
/// </summary>
public class LevelSurrender : Singleton<LevelSurrender>
{
	public IEnumerator Do()
	{
		LevelEnd.Notify(LevelEndType.Surrender);
		LevelEnd.HideAndGoToMapOrMenu();
		yield break;
	}
}

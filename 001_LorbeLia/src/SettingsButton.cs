/*
 * On click, loads a configured scene when a SceneService exists, then opens the settings panel at
 * the origin.
 */
using UnityEngine;

public class SettingsButton : MonoBehaviour
{
	[SerializeField]
	private SceneLoad scene;

	public void OnClick()
	{
		if (SceneService.HasInstance())
		{
			scene.Load(this, Done);
		}
	}

	private void Done(GameScene gameScene)
	{
		SettingsPanel.Instance.Open(Vector3.zero);
	}
}

/*
 * Each frame shows "Level: " plus the localized stage name while the FSM debug setting is on, and
 * blanks the label otherwise.
 */
using UnityEngine;

public class LevelNameLabel : MonoBehaviour
{
	public UILabel uiLabel;
	private void Update()
	{
		if (Singleton<DebugSettings>.Instance.FSM)
		{
			this.uiLabel.text = Localization.Get("Level") + ": " + Localization.Get(Stage.Instance.Level.Stage.Name);
		}
		else
		{
			this.uiLabel.text = string.Empty;
		}
	}
}

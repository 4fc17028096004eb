/*
 * Pause-screen section for horde mode: toggles its content, refreshes the horde level panel on
 * pause, and asks for confirmation before going back to the map.
 */
using UnityEngine;

[System.Serializable]
public class HordePausePanel {

	[SerializeField]
	private GameObject content;

	public GameObject Content {
		get { return content; }
		set { content = value; }
	}

	[SerializeField]
	private HordeLevelPanel levelPanel;
	public HordeLevelPanel LevelPanel {
		get { return levelPanel; }
		set { levelPanel = value; }
	}
	
	[SerializeField]
	private PopupDescriptor backToMapPopup;

	public void UpdateLayout() {
        Log.Info("GUI.Level.Pause", "Update Levelpanel");
        // LevelPanel is used without a null check, so it must be assigned in the inspector.
        LevelPanel.OnPauseLevel();
	}

	public void SetActive(bool isActive) {
		NGUITools.SetActive(Content, isActive);
	}
	
	public void OnBackToMap() {
		// PausePanel.BackToMap and DialogPopup.CloseDialog are passed as the dialog's two
		// callbacks, so leaving the level goes through the shared pause panel.
		Singleton<PopupService>.Instance.ShowDialogPopup(backToMapPopup, Singleton<PausePanel>.Instance.BackToMap, DialogPopup.CloseDialog);
	}
}

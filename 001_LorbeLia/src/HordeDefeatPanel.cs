/*
 * Defeat-screen section for horde mode: SetActive toggles its content through NGUI, and
 * UpdateLayout passes the defeat on to the horde level panel.
 */
using UnityEngine;

[System.Serializable]
public class HordeDefeatPanel {
    
    [SerializeField]
    private GameObject content;
    
    [SerializeField]
    private HordeLevelPanel levelPanel;

    public void SetActive(bool isActive) {
        NGUITools.SetActive(content, isActive);
    }

    public void UpdateLayout() {
        if (levelPanel != null)
        {
            levelPanel.OnDefeat();
        }
        else
        {
            // Without an assigned level panel, the error is logged against the DefeatPanel
            // instance and nothing else is updated.
            Log.ErrorNullRef("GUI.Horde", "Horde level panel is missing",
                Singleton<DefeatPanel>.Instance);
        }
    }
}

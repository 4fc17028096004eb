using UnityEngine;

/// <summary>
/// TogglePanelActive will deactivate activate a panel.
/// 
/// Usage: Attach the component to any UI element which has button script attached to it.
/// Drag and drop the panel you want to toggle into the componen's Panel param in the inspector
/// </summary>
public class TogglePanelActive : MonoBehaviour
{
    public GameObject Panel;

    void OnClick()
    {
        // Flips the panel's own active flag, not its hierarchy state.
        ActiveInStates.SetActive(Panel, !Panel.activeSelf);
    }
}

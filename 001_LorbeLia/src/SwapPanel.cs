using UnityEngine;

/// <summary>
///SwapPanel will deactivate one panel, and activate another one
/// 
/// Usage: Attach the component to any UI element which has button script attached to it.
/// Drag and drop the panels you want to deactivate and activate into the componens params in the inspector
/// </summary>
public class SwapPanel : MonoBehaviour
{

    public GameObject deactivatePanel;
    public GameObject activatePanel;

    /// <summary>
    /// Activates first so that a panel that is both targets ends inactive.
    /// </summary>
    void OnClick()
    {
        activatePanel.SetActive(true);
        deactivatePanel.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// A component that shows a loaded screen's panel in the states it belongs to; GameScene hands it
/// each screen once the screen is loaded.
/// </summary>
public interface IStateMachinePanelContainer
{
	void UpdatePanel(GameObject go);
}

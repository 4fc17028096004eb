using UnityEngine;

/// <summary>
/// The camera over the campaign map; it logs when the map takes or loses the input focus.
/// </summary>
public class MapCamera : Singleton<MapCamera>
{
	public void OnSelect()
	{
		Log.Info("GUI.Map", "Map selected: True", this);
	}

	public void OnDeselect()
	{
		Log.Info("GUI.Map", "Map selected: False", this);
	}
}

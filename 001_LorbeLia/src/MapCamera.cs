using UnityEngine;

/// <summary>
/// The camera over the campaign map; it knows whether the map has the input focus.
/// </summary>
public class MapCamera : Singleton<MapCamera>
{
	private bool selected;

	public void OnSelect()
	{
		selected = true;
		Log.Info("GUI.Map", "Map selected: " + selected, this);
	}

	public void OnDeselect()
	{
		selected = false;
		Log.Info("GUI.Map", "Map selected: " + selected, this);
	}
}

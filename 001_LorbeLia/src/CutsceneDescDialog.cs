/*
 * Describes a serializable dialog for a cutscene page: a text key, a screen position and a dialog
 * type, each behind a settable property.
 */
using UnityEngine;

[System.Serializable]
public class CutsceneDescDialog
{
	[SerializeField] private string key;

	[SerializeField] private Vector2 position;

	[SerializeField] private CutsceneDescDialogType type;

	public string Key
	{
		get { return key; }
		set { key = value; }
	}

	public Vector2 Position
	{
		get { return position; }
		set { position = value; }
	}

	public CutsceneDescDialogType Type
	{
		get { return type; }
		set { type = value; }
	}
}

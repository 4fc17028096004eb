/*
 * Describes one serializable cutscene page: its key, top-left and right entries, and a dialog
 * whose key and type the constructor fills in. Name prefers the dialog key and falls back to the
 * page key when the dialog key is null or empty.
 */
using UnityEngine;

[System.Serializable]
public class CutsceneDescPage
{
	[SerializeField] private string key;

	[SerializeField] private string topLeft;

	[System.Obsolete]
	[SerializeField] private string left;

	[SerializeField] private string right;

	[SerializeField] private CutsceneDescDialog dialog;

	public CutsceneDescPage(string key, string dialogKey, CutsceneDescDialogType type)
	{
		this.key = key;
		if (this.dialog == null)
		{
			this.dialog = new CutsceneDescDialog();
		}
		this.Dialog.Key = dialogKey;
		this.Dialog.Type = type;
	}

	public string Key
	{
		get { return key; }
	}

	public string TopLeft
	{
		get { return topLeft; }
	}

	public CutsceneDescDialog Dialog
	{
		get { return dialog; }
	}

	public string Name
	{
		get
		{
			if (!string.IsNullOrEmpty(this.Dialog.Key))
			{
				return this.Dialog.Key;
			}
			return Key;
		}
	}
}

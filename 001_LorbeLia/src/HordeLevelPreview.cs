/*
 * Horde half of the level preview. It toggles its content, fills the description from a
 * localization key built from the stage name, and asks the horde level panel to refresh its level
 * and gems.
 */
using System;
using UnityEngine;

[Serializable]
public class HordeLevelPreview
{
	[SerializeField]
	private GameObject content;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private HordeLevelPanel levelPanel;
	public GameObject Content
	{
		get
		{
			return this.content;
		}
		set
		{
			this.content = value;
		}
	}
	public void Toggle(bool toggle)
	{
		NGUITools.SetActive(this.Content, toggle);
	}
	public void UpdateLayout(string stageName)
	{
		// The key has the form Level.<stageName>.Description.
		this.label.text = LocalizationExt.Get("Level." + stageName + ".Description");
		this.levelPanel.OnPreviewLevel();
	}
}

using System;
using UnityEngine;

/// <summary>
/// The Facebook share button of the share panel; it is disabled once shared until the panel opens again.
/// </summary>
[Serializable]
public class FacebookShareButton : ContentPanel
{
	[SerializeField] private UIButton button;

	public bool IsEnabled
	{
		get { return button.isEnabled; }
		set { button.isEnabled = value; }
	}
}

// Stand-in for the UI library: a button; a click (the OnClick message) runs its onClick list while current is set.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	/// <summary>The button whose onClick list is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] private bool mIsEnabled = true;

	/// <summary>A disabled button ignores clicks.</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		EventDelegate.Execute(onClick, ref current, this);
	}
}

// Stand-in for the UI library: a check box; a click flips its value, and a change runs onChange while current is set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	/// <summary>The toggle whose onChange list is running.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange, ref current, this);
		}
	}

	protected virtual void OnClick()
	{
		if (enabled) value = !value;
	}
}

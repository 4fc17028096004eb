// Stand-in for the UI library: a drop-down list of strings; choosing one runs onChange while current is set. A click opens
// the list as a child "Drop-down List" holding a button for each entry, named after it; a click on one chooses it.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	/// <summary>The list whose onChange list is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mSelectedItem;
	private GameObject mChild;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			EventDelegate.Execute(onChange, ref current, this);
		}
	}

	protected virtual void OnClick()
	{
		if (!enabled) return;
		if (mChild != null) Close();
		else Show();
	}

	private void Show()
	{
		mChild = NGUITools.AddChild(gameObject);
		mChild.name = "Drop-down List";
		foreach (string item in items)
		{
			UIButton entry = NGUITools.AddChild<UIButton>(mChild);
			entry.name = item;
			EventDelegate.Add(entry.onClick, () =>
			{
				Close();
				value = item;
			});
		}
	}

	private void Close()
	{
		NGUITools.Destroy(mChild);
		mChild = null;
	}
}

// Stand-in for the UI library: a widget that holds a line of text; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] private string mText = "";

	public string text
	{
		get { return mText; }
		set { if (mText != value) { mText = value ?? ""; MarkAsChanged(); } }
	}
}

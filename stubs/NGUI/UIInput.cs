// Stand-in for the UI library: a text field holding its value, its default text and its onSubmit list.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onSubmit list is running.</summary>
	public static UIInput current;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public int characterLimit;

	[SerializeField] private string mValue = "";
	[SerializeField] private string mDefaultText = "";

	/// <summary>Whether the field has the keyboard focus.</summary>
	public bool isSelected { get; set; }

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			mValue = value;
		}
	}

	/// <summary>The text shown while the field is empty.</summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value; }
	}
}

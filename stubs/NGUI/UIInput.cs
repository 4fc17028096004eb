// Stand-in for the UI library: a text field holding its value, its default text and its onSubmit list; a press selects
// it, and while selected it takes the text typed (Input.inputString) and submits it on Return.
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

	/// <summary>The field that has the keyboard focus: the one last pressed.</summary>
	public static UIInput selection;

	/// <summary>Whether the field has the keyboard focus.</summary>
	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) selection = this;
			else if (selection == this) selection = null;
		}
	}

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

	protected virtual void OnPress(bool pressed)
	{
		if (pressed && enabled) isSelected = true;
	}

	/// <summary>While selected, the text typed in a frame is added to the value, and Return submits it.</summary>
	protected virtual void Update()
	{
		if (!isSelected) return;
		if (Input.inputString.Length > 0) value += Input.inputString;
		if (Input.GetKeyDown(KeyCode.Return)) Submit();
	}

	/// <summary>Runs onSubmit while current is this field.</summary>
	public void Submit()
	{
		EventDelegate.Execute(onSubmit, ref current, this);
	}
}

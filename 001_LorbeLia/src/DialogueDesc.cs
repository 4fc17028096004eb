using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dialogue shown during a level: its bubbles in order, each with a localized text.
/// </summary>
[Serializable]
public class DialogueDesc : Desc
{
	[SerializeField]
	private List<DialogueBubble> bubbles = new List<DialogueBubble>();

	public List<DialogueBubble> Bubbles
	{
		get { return bubbles; }
		set { bubbles = value; }
	}

	/// <summary>
	/// Localization key of a bubble, like a cutscene page's: index 0 of "Dialogue_Forest_1" gives
	/// "Dialogue_Forest_1_01".
	/// </summary>
	public string TextKey(int index)
	{
		return Name + "_" + string.Format("{0:D2}", index + 1);
	}
}

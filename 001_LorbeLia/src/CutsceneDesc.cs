/*
 * Describes a serializable cutscene: the FSM and state used to load it, and its list of pages.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cutscene descriptor
/// </summary>
[System.Serializable]
public class CutsceneDesc : Desc
{
	[SerializeField] private string fsm;
	[SerializeField] private string state;

	[SerializeField] private List<CutsceneDescPage> pages;

	public string FSM
	{
		get { return fsm; }
		set { fsm = value; }
	}

	public string State
	{
		get { return state; }
		set { state = value; }
	}

	public List<CutsceneDescPage> Pages
	{
		get { return pages; }
		set { pages = value; }
	}

	public string TextKey(int index)
	{
		// Builds a one-based, two-digit key; for example, Name "Intro" with index 0 gives
		// "Intro_01".
		return Name + "_" + string.Format("{0:D2}", index + 1);
	}
}

using System;
using UnityEngine;

/// <summary>
/// One line of a dialogue: the unit that speaks and the side of the screen it speaks from.
/// </summary>
[Serializable]
public class DialogueBubble
{
	[SerializeField]
	private Facing side;

	[SerializeField]
	private UnitDesc unitDesc;

	public Facing Side
	{
		get { return side; }
		set { side = value; }
	}

	public UnitDesc UnitDesc
	{
		get { return unitDesc; }
		set { unitDesc = value; }
	}
}

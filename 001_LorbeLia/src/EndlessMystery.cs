using System;
using UnityEngine;

/// <summary>
/// The mystery drop table an endless level uses from Round on.
/// </summary>
[Serializable]
public class EndlessMystery
{
	[SerializeField]
	private int round;

	[SerializeField]
	private MysteryDropTableDesc dropTableDesc;

	public int Round
	{
		get { return round; }
		set { round = value; }
	}

	public MysteryDropTableDesc DropTableDesc
	{
		get { return dropTableDesc; }
		set { dropTableDesc = value; }
	}
}

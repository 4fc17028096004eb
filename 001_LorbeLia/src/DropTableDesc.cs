using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The cards a card pickup can hold, each with its weight.
/// </summary>
[Serializable]
public class DropTableDesc : Desc
{
	[SerializeField]
	private List<CardWeightEntry> entries = new List<CardWeightEntry>();

	public List<CardWeightEntry> Entries
	{
		get { return entries; }
		set { entries = value; }
	}
}

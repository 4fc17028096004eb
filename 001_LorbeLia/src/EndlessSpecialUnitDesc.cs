using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The special units an endless level can add to its rounds, each from a given round on.
/// </summary>
[Serializable]
public class EndlessSpecialUnitDesc : Desc
{
	/// <summary>
	/// A viking with its item, or a whole formation, that a round can buy for Cost.
	/// </summary>
	[Serializable]
	public class UnitEntry
	{
		[SerializeField]
		private VikingDesc viking;

		[SerializeField]
		private ItemDesc item;

		[SerializeField]
		private FormationDesc formation;

		[SerializeField]
		private int fromRound;

		public VikingDesc Viking
		{
			get { return viking; }
			set { viking = value; }
		}

		public ItemDesc Item
		{
			get { return item; }
			set { item = value; }
		}

		public FormationDesc Formation
		{
			get { return formation; }
			set { formation = value; }
		}

		/// <summary>
		/// First round (0 based) in which the unit can appear.
		/// </summary>
		public int FromRound
		{
			get { return fromRound; }
			set { fromRound = value; }
		}

		/// <summary>
		/// The formation's cost, else the viking's plus its item's, truncated: a viking of 80 with
		/// an item of 25.5 costs 105.
		/// </summary>
		public int Cost
		{
			get
			{
				if (Formation != null)
					return (int)Formation.ProgressiveCost;
				return (int)(Viking.ProgressiveCost + (Item != null ? Item.ProgressiveCost : 0f));
			}
		}
	}

	[SerializeField]
	private List<UnitEntry> units = new List<UnitEntry>();

	public List<UnitEntry> Units
	{
		get { return units; }
		set { units = value; }
	}
}

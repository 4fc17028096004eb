/*
 * Weighted table of mystery outcomes kept in one serialized list per kind. PerformAction and
 * CalculateMaxWeight first rebuild a flat list from every kind list, stamping each entry's Type
 * from the list that holds it; PerformAction then lets WeightedEntry pick one at random by weight
 * and runs it. The Add methods append to the kind lists and Clear empties them, so changes show on
 * the next rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MysteryDropTableDesc : Desc, IWeightedEntries
{
	/// <summary>
	/// Unlike the other kind lists, cards starts without a default entry.
	/// </summary>
	[SerializeField]
	private List<CardEntry> cards;

	/// <summary>
	/// Each kind list from here on starts with one default entry; its Type is stamped later by
	/// CreateEntries.
	/// </summary>
	[SerializeField]
	private List<MoonstoneEntry> moonstones = new List<MoonstoneEntry>
	{
		new MoonstoneEntry { Count = 250 }
	};

	[SerializeField]
	private List<GoldEntry> gold = new List<GoldEntry>
	{
		new GoldEntry()
	};

	[SerializeField]
	private List<FillerVikingEntry> fillerVikings = new List<FillerVikingEntry>
	{
		new FillerVikingEntry()
	};

	[SerializeField]
	private List<SpecialVikingEntry> specialVikings = new List<SpecialVikingEntry>
	{
		new SpecialVikingEntry()
	};

	[SerializeField]
	private List<ExplosionEntry> explosion = new List<ExplosionEntry>
	{
		new ExplosionEntry()
	};

	[SerializeField]
	private List<ClearCooldownEntry> clearCooldowns = new List<ClearCooldownEntry>
	{
		new ClearCooldownEntry()
	};

	/// <summary>
	/// Flat working list refilled by CreateEntries; it has no SerializeField and holds only the
	/// last rebuild.
	/// </summary>
	private readonly List<MysteryEntry> entries = new List<MysteryEntry>();

	/// <summary>
	/// Empties all seven kind lists, defaults included, leaving nothing for CreateEntries to
	/// collect until entries are added again.
	/// </summary>
	public void Clear()
	{
		moonstones.Clear();
		gold.Clear();
		cards.Clear();
		fillerVikings.Clear();
		specialVikings.Clear();
		explosion.Clear();
		clearCooldowns.Clear();
	}

	/// <summary>
	/// The three excluded kinds are the ones whose entries show MysteryEffectNegative; every other
	/// type, Card included, counts as positive.
	/// </summary>
	public static bool IsMysteryPositive(MysteryEntryType type)
	{
		return type != MysteryEntryType.SpecialViking &&
		       type != MysteryEntryType.FillerViking &&
		       type != MysteryEntryType.Explosion;
	}

	/// <summary>
	/// Returns the chosen entry, or null when none was picked, after it has played its effect and
	/// applied its result.
	/// </summary>
	public MysteryEntry PerformAction(Pickable mystery, Stage stage)
	{
		CreateEntries();

		MysteryEntry entry = WeightedEntry.FindRandomEntry<MysteryEntry>(entries);
		if (entry != null)
		{
			entry.PerformAction(mystery, stage);
		}

		return entry;
	}

	private void CreateEntries()
	{
		entries.Clear();

		// The entries are the same objects held in the kind lists, so stamping Type here changes
		// them in place.
		AddEntry(entries, moonstones, MysteryEntryType.Moonstone);
		AddEntry(entries, gold, MysteryEntryType.Gold);
		AddEntry(entries, cards, MysteryEntryType.Card);
		AddEntry(entries, fillerVikings, MysteryEntryType.FillerViking);
		AddEntry(entries, specialVikings, MysteryEntryType.SpecialViking);
		AddEntry(entries, explosion, MysteryEntryType.Explosion);
		AddEntry(entries, clearCooldowns, MysteryEntryType.ClearCooldown);
	}

	/// <summary>
	/// Overwrites any Type already set, including the one the Add methods assign.
	/// </summary>
	private void AddEntry<T>(List<MysteryEntry> thisEntries, List<T> thoseEntries, MysteryEntryType type) where T : MysteryEntry
	{
		for (int i = 0; i < thoseEntries.Count; i++)
		{
			T entry = thoseEntries[i];
			entry.Type = type;
			thisEntries.Add(entry);
		}
	}

	/// <summary>
	/// Rebuilds first so the weight reflects the current kind lists.
	/// </summary>
	public float CalculateMaxWeight()
	{
		CreateEntries();
		return WeightedEntry.CalculateMaxWeight(entries);
	}

	/// <summary>
	/// amount becomes a food pickable count by integer division: 520 with a food Amount of 50 gives
	/// Count 10, and the remaining 20 is dropped.
	/// </summary>
	public void AddMoonStone(float weight, int amount)
	{
		moonstones.Add(new MoonstoneEntry
		               {
		               		Type = MysteryEntryType.Moonstone,
							Weight = weight,
		               		Count = amount / Constants.Instance.PickableFood.Amount
		               });
	}

	public void AddGold(float weight, int amount)
	{
		gold.Add(new GoldEntry
		         {
		         	Type = MysteryEntryType.Gold,
		         	Weight = weight,
					Amount = amount
		         });
	}

	public void AddCard(float weight, DropTableDesc cardDropTable)
	{
		cards.Add(new CardEntry
		          {
		          	Type = MysteryEntryType.Card,
		          	Weight = weight,
					Card = cardDropTable
		          });
	}

	public void AddFillerViking(float weight)
	{
		fillerVikings.Add(new FillerVikingEntry
		                  {
		                  	Type = MysteryEntryType.FillerViking,
		                  	Weight = weight
		                  });
	}

	/// <summary>
	/// maxCost becomes the entry's Budget, the highest special unit Cost it may pick.
	/// </summary>
	public void AddSpecialViking(float weight, int maxCost)
	{
		specialVikings.Add(new SpecialVikingEntry
		                   {
		                   	Type = MysteryEntryType.SpecialViking,
		                   	Weight = weight,
							Budget = maxCost
		                   });
	}

	public void AddExplosion(float weight, EntityDesc entity)
	{
		explosion.Add(new ExplosionEntry
		              {
		              	Type = MysteryEntryType.Explosion,
		              	Weight = weight,
						Entity = entity
		              });
	}

	public void AddClearCooldown(float weight)
	{
		clearCooldowns.Add(new ClearCooldownEntry
		                   {
		                   	Type = MysteryEntryType.ClearCooldown,
		                   	Weight = weight,
		                   });
	}
}

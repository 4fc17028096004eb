/*
 * Mystery drop. On pickup it reads the current stage's endless level, takes the drop table for the
 * current round and lets that table act on the pickable. If an entry results, it spawns the effect
 * and plays the sound configured for that entry's type. Pickup is refused only when the stage,
 * endless level or round table is missing, and a null entry still counts as picked. At Awake each
 * instance takes a sort order from a static counter, and ZSorter.GetZ receives it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MysteryEffect
{
	[SerializeField]
	private MysteryEntryType type;

	[SerializeField]
	private GameObject effect;

	[SerializeField]
	[Audio]
	private string audio;

	public MysteryEntryType Type
	{
		get { return type; }
		set { type = value; }
	}

	public GameObject Effect
	{
		get { return effect; }
		set { effect = value; }
	}

	public string Audio
	{
		get { return audio; }
		set { audio = value; }
	}
}

public class PickableMystery : PickableEntity
{
	[SerializeField]
	private List<MysteryEffect> effects;

	[NonSerialized]
	private MysteryEntry entry;

	public MysteryEntry Entry
	{
		get { return entry; }
		set { entry = value; }
	}

	private int sortOrder;
	/// <summary>
	/// Shared by every instance and increased by each Awake.
	/// </summary>
	private static int currentUnitIndex = 0;

	public void Awake()
	{
		sortOrder = currentUnitIndex++;
	}

	public override float GetZ(int gridX, int gridY)
	{
		return ZSorter.GetZ(gridY, 0, sortOrder);
	}

	public override bool OnPickup(Pickable pickable, int amount)
	{
		StageDesc desc = Stage.Instance.Current; // текущий стадия кампании

		if (desc == null) // нет текущей стадии? 
		{
			return false;
		}

		EndlessLevelDesc el = desc.EndlessLevel; // endless-уровень текущей стадии
							    
		if (el == null) // нет такого стадии?
		{
			return false;
		}

		EndlessMystery em = el.GetDropTableForRound(Stage.Instance.Round); // определяет какой набор предметов 

		if (em == null)
		{
			return false;
		}

		MysteryEntry entry = em.DropTableDesc.PerformAction(pickable, Stage.Instance);

		if (entry != null)
		{
			// Kept so other code can read what this mystery produced.
			Entry = entry;

			// The first effect with a matching type wins, and later duplicates are ignored.
			MysteryEffect meffect = effects.FindFirstOrDefault(effect => effect.Type == entry.Type); // в наборе эффектов ищет эффект по типу выпавшей записи

			if (meffect != null)
			{
				if (meffect.Effect != null)
				{
					PoolService.Instantiate(meffect.Effect, transform.position, transform.rotation);
				}

				// Audio plays even when the matching effect has no prefab.
				Sound.Instance.Play(meffect.Audio);
			}
		}

		return true;
	}
}

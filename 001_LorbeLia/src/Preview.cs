/*
 * Serialized card display data: sprite names for the info card and the slot and recruit buttons,
 * card stats, icons and an info view flag. The stat properties read straight from the CardStats
 * field, and only the info card sprite name can be set from code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Preview
{
	/// <summary>
	/// The only sprite field whose SpriteNameField names an atlas path; the other two give none.
	/// </summary>
	[SerializeField]
	[SpriteNameField("Assets/Prefabs/Atlas/CardAtlas.prefab")]
	private string infoCardSpriteName;

	[SpriteNameField]
	[SerializeField]
	private string slotButtonSpriteName;

	[SpriteNameField]
	[SerializeField]
	private string recruitButtonSpriteName;

	[SerializeField]
	private CardStats stats;

	[SerializeField]
	private List<CardIcon> cardIcons;

	[SerializeField]
	private bool hasInfoView;

	public string InfoCardSpriteName
	{
		get
		{
			return infoCardSpriteName;
		}

		set
		{
			infoCardSpriteName = value;
		}
	}

	public string SlotButtonSpriteName
	{
		get
		{
			return slotButtonSpriteName;
		}
	}

	public string RecruitButtonSpriteName
	{
		get
		{
			return recruitButtonSpriteName;
		}
	}

	public List<CardIcon> CardIcons
	{
		get
		{
			return cardIcons;
		}
	}

	public float DefenseStat
	{
		get { return stats.Defense; }
	}

	public float AttackStat
	{
		get { return stats.Attack; }
	}

	public float MeleeAttackStat
	{
		get { return stats.MeleeAttack; }
	}

	public float RangedAttackStat
	{
		get { return stats.RangedAttack; }
	}

	public float RangeStat
	{
		get { return stats.Range; }
	}

	public TargetArea TargetAreaStat
	{
		get { return stats.Area; }
	}

	public bool HasInfoView
	{
		get
		{
			return hasInfoView;
		}
	}
}

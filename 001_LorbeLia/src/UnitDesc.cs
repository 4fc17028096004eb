/*
 * Abstract serializable base for unit data: preview placement, card, abilities, dialogue view
 * settings, combat stats, immunity masks, recharge times and category flags. Cost is the float
 * ProgressiveCost truncated to int, and TitleLoc builds a localization key from the unit name.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public abstract class UnitDesc :EntityDesc
{
    public float PreviewOffsetX;
    public float PreviewScale = 1f;
    public CardDesc Card { get { return card; } set { card = value; } }

    [RequiredField]
    [SerializeField]
    private CardDesc card;

    public List<AbilityDesc> Abilities;
    public List<AbilityDesc> DisabledAbilities;

    public AbilityDesc ItemLostAbility;

    [SerializeField]
    private CharacterGUISettings dialogSettings;

    public float Speed;
    public int HitPoints;

    [SerializeField]
    private int minimumHitPoints;

    public ItemMaterial Material;
    [FlagMask]
    public DamageDirection CounterDirection;
    public float LifeTime;

    public UnitClass Class;
    public Vertical Vertical;

    [FlagMask]
    public DamageMask DamageImmunity;

    [FlagMask]
    public StatusEffectMask StatusEffectImmunity;

    public int Armor;

    public ItemDesc Item;

    public float InitialRechargeTime;
    public float RechargeTime;

    public bool Trollopedia = true;
    public bool MarshFriendly;

    public bool IgnoreObstacles;

    /// <summary>
    /// Read-only view of the serialized settings; DialoguePanelSide reads it to show the unit in
    /// dialogue.
    /// </summary>
    public CharacterGUISettings DialogSettings { get { return dialogSettings; } }

    public int MinimumHitPoints
    {
        get { return minimumHitPoints; }
        set { minimumHitPoints = value; }
    }

    public int Cost
    {
        // The cast truncates toward zero, so a ProgressiveCost of 149.9 gives 149.
        get { return (int)ProgressiveCost; }
    }

    public float ProgressiveCost = 100;

    /// <summary>
    /// Each category is its own bit, so a unit can combine them: Melee | Boss is 2 + 16 = 18.
    /// </summary>
    [Flags]
    public enum UnitCategory
    {
        None  = 0,
        Magic = 1 << 0,
        Melee = 1 << 1,
        Ranged = 1 << 2,
        Goat   = 1 << 3,
        Boss   = 1 << 4
    }

    public UnitCategory Categories;

	public string TitleLoc
	{
		get
        {
			// Localization key built from the unit name, so a unit named X reads Unit.X.Title.
			return ("Unit." + Name + ".Title").Get();
		}
	}
}

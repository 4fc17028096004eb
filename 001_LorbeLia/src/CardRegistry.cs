/*
 * Serves one Unity-serialized set of card descriptors through static members that read the
 * inherited Instance on each call. Cards are held twice over: once in the items list, which the
 * three lookup methods search, and once in 57 named fields, each returned unchanged by a matching
 * property. Nothing here ties the two together, so a card can sit in a named field and still be
 * invisible to FindByName. Lookups skip null entries and compare names ordinally. FindByNames
 * returns null for no names and a new, possibly empty list otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardRegistry : Singleton<CardRegistry>
{

    /// <summary>
    /// Counts the named fields by prefix group: 1 dummy, 7 spell, 3 story item, 15 troll, 9 unlock
    /// and 22 viking, giving 1 + 7 + 3 + 15 + 9 + 22 = 57. Adding or removing a field means
    /// changing this by hand.
    /// </summary>
    public const int Length = 57;
	#pragma warning disable
	/// <summary>
	/// Searched by all three lookup methods. It is serialized apart from the 57 named fields, and
	/// this class does not check that the two agree.
	/// </summary>
	[SerializeField]
	private List<CardDesc> items;

	/// <summary>
	/// Named fields are sorted alphabetically by their lowercase names, which is why the prefix
	/// groups appear as dummy, spell, story item, troll, unlock, then viking.
	/// </summary>
	[SerializeField]
	[RequiredField]
	private CardDesc carddummy_magicstarterkit;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_fallingrock;

	/// <summary>
	/// The tutorial spell variants are fields and properties of their own, separate from the base
	/// spells, so each needs its own serialized assignment.
	/// </summary>
	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_fallingrocktutorial;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_fimbulwinter;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_fireball;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_fireballtutorial;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_lokiselixir;

	[SerializeField]
	[RequiredField]
	private CardDesc cardspell_sp_mjolnir;

	/// <summary>
	/// Each named field has one property further down whose name, lowercased, gives the field name,
	/// e.g. CardStoryItem_RainbowRock for cardstoryitem_rainbowrock.
	/// </summary>
	[SerializeField]
	[RequiredField]
	private CardDesc cardstoryitem_rainbowrock;

	[SerializeField]
	[RequiredField]
	private CardDesc cardstoryitem_thorsdiary;

	[SerializeField]
	[RequiredField]
	private CardDesc cardstoryitem_worldwolfchain;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_bomberman;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_dwarf;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_fighter;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_headthrower;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_lindwormair;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_lindwormfire;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_lurker;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_miner;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_oneshot;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_shamanhealer;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_shamanlightning;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_slingshot;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_slingshotsister;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_spitter;

	[SerializeField]
	[RequiredField]
	private CardDesc cardtroll_stoner;

	/// <summary>
	/// Nine unlock fields start here. Alphabetical order puts spellslot10 before spellslot9 because
	/// the comparison goes by characters, and '1' sorts before '9'; it does not go by slot number.
	/// </summary>
	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_automaticmoonstoneharvest;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_difficulty1;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_extramoonstonestart;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_lastchance;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_selltrollreturn;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_spellslot10;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_spellslot9;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_trollslot5;

	[SerializeField]
	[RequiredField]
	private CardDesc cardunlock_trollslot6;

	/// <summary>
	/// Twenty-two viking fields start here, with the three boss entries first because "boss" sorts
	/// before "viking".
	/// </summary>
	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_bossgimp;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_bossodin;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_bossthor;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingarcher;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingberserker;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingberserkerwolf;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingbigboy;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingbomber;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingeinherjarsword;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleearmorhammer;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleearmorspear;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleearmorsword;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleehammer;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleespear;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleestilts;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingmeleesword;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingrambokk;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingsupporter;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingtimcan;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingtrell;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingvalkyrie;

	[SerializeField]
	[RequiredField]
	private CardDesc cardviking_vikingwavewarning;

	#pragma warning restore
	/// <summary>
	/// Returns the serialized list itself rather than a copy, so any mutation by a caller is seen
	/// by later FindByName and FindByNames calls.
	/// </summary>
	public static List<CardDesc> Items { get { return Instance.items; } }

	/// <summary>
	/// Each named property reads Instance afresh and returns its field as stored. None of them
	/// falls back to a search of items.
	/// </summary>
	public static CardDesc CardDummy_MagicStarterKit { get { return Instance.carddummy_magicstarterkit; } }

	public static CardDesc CardSpell_SP_FallingRock { get { return Instance.cardspell_sp_fallingrock; } }

	public static CardDesc CardSpell_SP_FallingRockTutorial { get { return Instance.cardspell_sp_fallingrocktutorial; } }

	public static CardDesc CardSpell_SP_FimbulWinter { get { return Instance.cardspell_sp_fimbulwinter; } }

	public static CardDesc CardSpell_SP_Fireball { get { return Instance.cardspell_sp_fireball; } }

	public static CardDesc CardSpell_SP_FireballTutorial { get { return Instance.cardspell_sp_fireballtutorial; } }

	public static CardDesc CardSpell_SP_LokisElixir { get { return Instance.cardspell_sp_lokiselixir; } }

	public static CardDesc CardSpell_SP_Mjolnir { get { return Instance.cardspell_sp_mjolnir; } }

	public static CardDesc CardStoryItem_RainbowRock { get { return Instance.cardstoryitem_rainbowrock; } }

	public static CardDesc CardStoryItem_ThorsDiary { get { return Instance.cardstoryitem_thorsdiary; } }

	public static CardDesc CardStoryItem_WorldWolfChain { get { return Instance.cardstoryitem_worldwolfchain; } }

	public static CardDesc CardTroll_Bomberman { get { return Instance.cardtroll_bomberman; } }

	public static CardDesc CardTroll_Dwarf { get { return Instance.cardtroll_dwarf; } }

	public static CardDesc CardTroll_Fighter { get { return Instance.cardtroll_fighter; } }

	public static CardDesc CardTroll_HeadThrower { get { return Instance.cardtroll_headthrower; } }

	public static CardDesc CardTroll_LindwormAir { get { return Instance.cardtroll_lindwormair; } }

	public static CardDesc CardTroll_LindwormFire { get { return Instance.cardtroll_lindwormfire; } }

	public static CardDesc CardTroll_Lurker { get { return Instance.cardtroll_lurker; } }

	public static CardDesc CardTroll_Miner { get { return Instance.cardtroll_miner; } }

	public static CardDesc CardTroll_Oneshot { get { return Instance.cardtroll_oneshot; } }

	public static CardDesc CardTroll_ShamanHealer { get { return Instance.cardtroll_shamanhealer; } }

	public static CardDesc CardTroll_ShamanLightning { get { return Instance.cardtroll_shamanlightning; } }

	public static CardDesc CardTroll_Slingshot { get { return Instance.cardtroll_slingshot; } }

	public static CardDesc CardTroll_SlingshotSister { get { return Instance.cardtroll_slingshotsister; } }

	public static CardDesc CardTroll_Spitter { get { return Instance.cardtroll_spitter; } }

	public static CardDesc CardTroll_Stoner { get { return Instance.cardtroll_stoner; } }

	public static CardDesc CardUnlock_AutomaticMoonstoneHarvest { get { return Instance.cardunlock_automaticmoonstoneharvest; } }

	public static CardDesc CardUnlock_Difficulty1 { get { return Instance.cardunlock_difficulty1; } }

	public static CardDesc CardUnlock_ExtraMoonstoneStart { get { return Instance.cardunlock_extramoonstonestart; } }

	public static CardDesc CardUnlock_LastChance { get { return Instance.cardunlock_lastchance; } }

	public static CardDesc CardUnlock_SellTrollReturn { get { return Instance.cardunlock_selltrollreturn; } }

	/// <summary>
	/// Property order mirrors field order, so SpellSlot10 again comes before SpellSlot9, and each
	/// property pairs with exactly one field.
	/// </summary>
	public static CardDesc CardUnlock_SpellSlot10 { get { return Instance.cardunlock_spellslot10; } }

	public static CardDesc CardUnlock_SpellSlot9 { get { return Instance.cardunlock_spellslot9; } }

	public static CardDesc CardUnlock_TrollSlot5 { get { return Instance.cardunlock_trollslot5; } }

	public static CardDesc CardUnlock_TrollSlot6 { get { return Instance.cardunlock_trollslot6; } }

	public static CardDesc CardViking_BossGimp { get { return Instance.cardviking_bossgimp; } }

	public static CardDesc CardViking_BossOdin { get { return Instance.cardviking_bossodin; } }

	public static CardDesc CardViking_BossThor { get { return Instance.cardviking_bossthor; } }

	public static CardDesc CardViking_VikingArcher { get { return Instance.cardviking_vikingarcher; } }

	public static CardDesc CardViking_VikingBerserker { get { return Instance.cardviking_vikingberserker; } }

	public static CardDesc CardViking_VikingBerserkerWolf { get { return Instance.cardviking_vikingberserkerwolf; } }

	public static CardDesc CardViking_VikingBigBoy { get { return Instance.cardviking_vikingbigboy; } }

	public static CardDesc CardViking_VikingBomber { get { return Instance.cardviking_vikingbomber; } }

	public static CardDesc CardViking_VikingEinherjarSword { get { return Instance.cardviking_vikingeinherjarsword; } }

	public static CardDesc CardViking_VikingMeleeArmorHammer { get { return Instance.cardviking_vikingmeleearmorhammer; } }

	public static CardDesc CardViking_VikingMeleeArmorSpear { get { return Instance.cardviking_vikingmeleearmorspear; } }

	public static CardDesc CardViking_VikingMeleeArmorSword { get { return Instance.cardviking_vikingmeleearmorsword; } }

	public static CardDesc CardViking_VikingMeleeHammer { get { return Instance.cardviking_vikingmeleehammer; } }

	public static CardDesc CardViking_VikingMeleeSpear { get { return Instance.cardviking_vikingmeleespear; } }

	public static CardDesc CardViking_VikingMeleeStilts { get { return Instance.cardviking_vikingmeleestilts; } }

	public static CardDesc CardViking_VikingMeleeSword { get { return Instance.cardviking_vikingmeleesword; } }

	public static CardDesc CardViking_VikingRamBokk { get { return Instance.cardviking_vikingrambokk; } }

	public static CardDesc CardViking_VikingSupporter { get { return Instance.cardviking_vikingsupporter; } }

	public static CardDesc CardViking_VikingTimcan { get { return Instance.cardviking_vikingtimcan; } }

	public static CardDesc CardViking_VikingTrell { get { return Instance.cardviking_vikingtrell; } }

	public static CardDesc CardViking_VikingValkyrie { get { return Instance.cardviking_vikingvalkyrie; } }

	public static CardDesc CardViking_VikingWaveWarning { get { return Instance.cardviking_vikingwavewarning; } }

	/// <summary>
	/// Searches only items, passing over null entries, and compares Name with string ==, so case
	/// and every character must match. A card held only in a named field such as
	/// cardviking_vikingtimcan is not found here.
	/// </summary>
	public static CardDesc FindByName(string name) { return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name); }

	/// <summary>
	/// FindByNames() with no arguments receives an empty array and returns null. FindByNames("x")
	/// with no matching entry returns an empty list instead, so callers have to handle both null
	/// and empty results.
	/// </summary>
	public static List<CardDesc> FindByNames(params string[] names) { return names == null || names.Length == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

	/// <summary>
	/// Behaves like the array overload. With n items and m names, the predicate can make up to n ×
	/// m string comparisons. The result keeps items order and includes every matching entry, so two
	/// entries sharing a Name both appear.
	/// </summary>
	public static List<CardDesc> FindByNames(List<string> names) { return names == null || names.Count == 0 ? null : Items.FindAll(desc => desc != null && names.Contains(desc.Name)); }

}

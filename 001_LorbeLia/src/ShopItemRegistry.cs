// @generated
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShopItemRegistry : Singleton<ShopItemRegistry> {
    public const int Length = 29;
    [SerializeField] private List<ShopItemDesc> items;
    [SerializeField, RequiredField] private ShopItemDesc bundle_magicstarterkit;
    [SerializeField, RequiredField] private ShopItemDesc bundle_megamagicsbundle;
    [SerializeField, RequiredField] private ShopItemDesc bundle_megamoonstonebundle;
    [SerializeField, RequiredField] private ShopItemDesc bundle_megaspellsbundle;
    [SerializeField, RequiredField] private ShopItemDesc bundle_megatrollbundle;
    [SerializeField, RequiredField] private ShopItemDesc bundle_thebrimedorbundle;
    [SerializeField, RequiredField] private ShopItemDesc magic_spell_fallingrock_charges;
    [SerializeField, RequiredField] private ShopItemDesc magic_spell_fimbulwinter_charges;
    [SerializeField, RequiredField] private ShopItemDesc magic_spell_fireball_charges;
    [SerializeField, RequiredField] private ShopItemDesc magic_spell_lokiselixir_charges;
    [SerializeField, RequiredField] private ShopItemDesc magic_spell_mjolnir_charges;
    [SerializeField, RequiredField] private ShopItemDesc riches_ads;
    [SerializeField, RequiredField] private ShopItemDesc riches_facebook;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold0;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold1;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold2;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold3;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold5;
    [SerializeField, RequiredField] private ShopItemDesc riches_gold6;
    [SerializeField, RequiredField] private ShopItemDesc troll_bombermanunlock;
    [SerializeField, RequiredField] private ShopItemDesc troll_dwarfunlock;
    [SerializeField, RequiredField] private ShopItemDesc troll_headthrower;
    [SerializeField, RequiredField] private ShopItemDesc troll_shamanhealerunlock;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_automaticmoonstoneharvest;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_extramoonstonestart;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_selltrollreturn;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_spellslotunlock10;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_trollslotunlock5;
    [SerializeField, RequiredField] private ShopItemDesc upgrades_trollslotunlock6;
    
    public static List<ShopItemDesc> Items { get { return Instance.items; } }
    public static ShopItemDesc Bundle_MagicStarterKit { get { return Instance.bundle_magicstarterkit; } }
    public static ShopItemDesc Bundle_MegaMagicsBundle { get { return Instance.bundle_megamagicsbundle; } }
    public static ShopItemDesc Bundle_MegaMoonstoneBundle { get { return Instance.bundle_megamoonstonebundle; } }
    public static ShopItemDesc Bundle_MegaSpellsBundle { get { return Instance.bundle_megaspellsbundle; } }
    public static ShopItemDesc Bundle_MegaTrollBundle { get { return Instance.bundle_megatrollbundle; } }
    public static ShopItemDesc Bundle_TheBrimedorBundle { get { return Instance.bundle_thebrimedorbundle; } }
    public static ShopItemDesc Magic_Spell_FallingRock_Charges { get { return Instance.magic_spell_fallingrock_charges; } }
    public static ShopItemDesc Magic_Spell_FimbulWinter_Charges { get { return Instance.magic_spell_fimbulwinter_charges; } }
    public static ShopItemDesc Magic_Spell_Fireball_Charges { get { return Instance.magic_spell_fireball_charges; } }
    public static ShopItemDesc Magic_Spell_LokisElixir_Charges { get { return Instance.magic_spell_lokiselixir_charges; } }
    public static ShopItemDesc Magic_Spell_Mjolnir_Charges { get { return Instance.magic_spell_mjolnir_charges; } }
    public static ShopItemDesc Riches_Ads { get { return Instance.riches_ads; } }
    public static ShopItemDesc Riches_Facebook { get { return Instance.riches_facebook; } }
    public static ShopItemDesc Riches_Gold0 { get { return Instance.riches_gold0; } }
    public static ShopItemDesc Riches_Gold1 { get { return Instance.riches_gold1; } }
    public static ShopItemDesc Riches_Gold2 { get { return Instance.riches_gold2; } }
    public static ShopItemDesc Riches_Gold3 { get { return Instance.riches_gold3; } }
    public static ShopItemDesc Riches_Gold5 { get { return Instance.riches_gold5; } }
    public static ShopItemDesc Riches_Gold6 { get { return Instance.riches_gold6; } }
    public static ShopItemDesc Troll_BombermanUnlock { get { return Instance.troll_bombermanunlock; } }
    public static ShopItemDesc Troll_DwarfUnlock { get { return Instance.troll_dwarfunlock; } }
    public static ShopItemDesc Troll_HeadThrower { get { return Instance.troll_headthrower; } }
    public static ShopItemDesc Troll_ShamanHealerUnlock { get { return Instance.troll_shamanhealerunlock; } }
    public static ShopItemDesc Upgrades_AutomaticMoonstoneHarvest { get { return Instance.upgrades_automaticmoonstoneharvest; } }
    public static ShopItemDesc Upgrades_ExtraMoonstoneStart { get { return Instance.upgrades_extramoonstonestart; } }
    public static ShopItemDesc Upgrades_SellTrollReturn { get { return Instance.upgrades_selltrollreturn; } }
    public static ShopItemDesc Upgrades_SpellSlotUnlock10 { get { return Instance.upgrades_spellslotunlock10; } }
    public static ShopItemDesc Upgrades_TrollSlotUnlock5 { get { return Instance.upgrades_trollslotunlock5; } }
    public static ShopItemDesc Upgrades_TrollSlotUnlock6 { get { return Instance.upgrades_trollslotunlock6; } }

    public static ShopItemDesc FindByName(string name) {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<ShopItemDesc> FindByNames(params string[] names) {
        if (names == null || names.Length == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<ShopItemDesc> FindByNames(List<string> names) {
        if (names == null || names.Count == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}

// @generated
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpellRegistry : Singleton<SpellRegistry> {
    public const int Length = 7;
    [SerializeField] private List<AbilityDesc> items;
    [SerializeField, RequiredField] private FallingSpellDesc spell_sp_fallingrock;
    [SerializeField, RequiredField] private FallingSpellDesc spell_sp_fallingrocktutorial;
    [SerializeField, RequiredField] private FimbulwinterSpellDesc spell_sp_fimbulwinter;
    [SerializeField, RequiredField] private FireSpellDesc spell_sp_fireball;
    [SerializeField, RequiredField] private FireSpellDesc spell_sp_fireballtutorial;
    [SerializeField, RequiredField] private HealingSpellDesc spell_sp_lokiselixir;
    [SerializeField, RequiredField] private ThrowerSpellDesc spell_sp_mjolnir;
    
    public static List<AbilityDesc> Items { get { return Instance.items; } }
    public static FallingSpellDesc Spell_SP_FallingRock { get { return Instance.spell_sp_fallingrock; } }
    public static FallingSpellDesc Spell_SP_FallingRockTutorial { get { return Instance.spell_sp_fallingrocktutorial; } }
    public static FimbulwinterSpellDesc Spell_SP_Fimbulwinter { get { return Instance.spell_sp_fimbulwinter; } }
    public static FireSpellDesc Spell_SP_Fireball { get { return Instance.spell_sp_fireball; } }
    public static FireSpellDesc Spell_SP_FireballTutorial { get { return Instance.spell_sp_fireballtutorial; } }
    public static HealingSpellDesc Spell_SP_LokisElixir { get { return Instance.spell_sp_lokiselixir; } }
    public static ThrowerSpellDesc Spell_SP_Mjolnir { get { return Instance.spell_sp_mjolnir; } }

    public static AbilityDesc FindByName(string name) {
        return Items.FindFirstOrDefault(desc => desc != null && desc.Name == name);
    }

    public static List<AbilityDesc> FindByNames(params string[] names) {
        if (names == null || names.Length == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    public static List<AbilityDesc> FindByNames(List<string> names) {
        if (names == null || names.Count == 0) { return null; }
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}

/*
 * Exposes the formation descriptors of one singleton component through static members, as fixed
 * handles plus name-based search. Forty-five getters each return one inspector-wired field as is,
 * while FindByName and both FindByNames overloads filter the items list by each descriptor's Name
 * string. Named fields and items are separate serialized data, and nothing here keeps them in
 * step. Lookups cost a linear scan of items, multiplied by the number of names for the plural
 * forms, and all three searches skip null slots in items rather than raising an error.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Debug = UnityEngine.Debug;

public class FormationRegistry : Singleton<FormationRegistry>
{
    /// <summary>
    /// Equals the 45 named formation fields declared below; nothing reads it against items, so an
    /// items list of another size goes unnoticed here.
    /// </summary>
    public const int Length = 45;

    /// <summary>
    /// Lookup source; FindByNames returns every entry that shares a matching Name, while FindByName
    /// is written to return a single match, and a null list makes FindAll throw.
    /// </summary>
    [SerializeField]
    private List<FormationDesc> items;

    /// <summary>
    /// Each named field holds a reference set in the inspector; the getter of matching name returns
    /// it unchanged, so it is null if the slot was left empty.
    /// </summary>
    [RequiredField]
    [SerializeField]
    private FormationDesc archerwall2;

    [SerializeField]
    [RequiredField]
    private FormationDesc archerwall4;

    [RequiredField]
    [SerializeField]
    private FormationDesc archerwall6;

    /// <summary>
    /// Unity serializes by field name, so renaming this or any other field here discards the asset
    /// assigned in existing scenes and prefabs unless FormerlySerializedAs keeps the old name;
    /// renaming the PascalCase getter has no such effect.
    /// </summary>
    [RequiredField]
    [SerializeField]
    private FormationDesc armoreinherjarhammerwoodspikeswall2;

    [SerializeField]
    [RequiredField]
    private FormationDesc armorspearwall4;

    [RequiredField]
    [SerializeField]
    private FormationDesc armorspearwoodshieldwall6;

    [RequiredField]
    [SerializeField]
    private FormationDesc armorswordstream2;

    [SerializeField]
    [RequiredField]
    private FormationDesc armorswordwall6;

    [RequiredField]
    [SerializeField]
    private FormationDesc basicswordstream2;

    [RequiredField]
    [SerializeField]
    private FormationDesc hammermetalspikeshield_archerstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc hammerwoodspikeshield_bomberstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc hammerwoodspikeshield_swordstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc rambokk_swordstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc spearmetalshield_swordstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc spearmetalshield_swordstream2;

    [RequiredField]
    [SerializeField]
    private FormationDesc spearwoodshield_swordstream2;

    [RequiredField]
    [SerializeField]
    private FormationDesc spearwoodshieldwall6;

    [SerializeField]
    [RequiredField]
    private FormationDesc spearwoodspikeshield_trellstream4;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordcluster3_3;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordmetalshield_bomberstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc swordmetalshield_supporterstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc swordmetalshield_swordstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordmetalshield_swordstream2;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordmetalspikeshield_bomberstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordwoodshield_archerstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc swordwoodshield_supporterstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc swordwoodshield_trellstream4;

    [SerializeField]
    [RequiredField]
    private FormationDesc swordwoodshieldwall2;

    [RequiredField]
    [SerializeField]
    private FormationDesc timcan_archerstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc timcan_armoredspearstream1;

    [RequiredField]
    [SerializeField]
    private FormationDesc timcan_berserkerstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc timcan_swordstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc timcan_swordstream2;

    [RequiredField]
    [SerializeField]
    private FormationDesc trellstream4;

    [SerializeField]
    [RequiredField]
    private FormationDesc valkyrie_swordstream1;

    [SerializeField]
    [RequiredField]
    private FormationDesc wolfberserker_hammercluster;

    [SerializeField]
    [RequiredField]
    private FormationDesc wolfberserker_hammerwall2;

    [RequiredField]
    [SerializeField]
    private FormationDesc wolfberserker_spearcluster;

    [RequiredField]
    [SerializeField]
    private FormationDesc wolfberserker_swordcluster;

    [RequiredField]
    [SerializeField]
    private FormationDesc wolfberserker_swordwall2;

    [RequiredField]
    [SerializeField]
    private FormationDesc wolfberserker_valkyriewall2;

    [SerializeField]
    [RequiredField]
    private FormationDesc wolfberserkermetalshield_hammercluster;

    [SerializeField]
    [RequiredField]
    private FormationDesc wolfberserkermetalshield_hammerwall2;

    [SerializeField]
    [RequiredField]
    private FormationDesc wolfberserkermetalshield_swordwall2;

    [RequiredField]
    [SerializeField]
    private FormationDesc wolfberserkerwoodspikeshield_trellstreamwall8;

    /// <summary>
    /// Hands out the serialized list itself; edits made through it change later FindByName and
    /// FindByNames results for every caller.
    /// </summary>
    public static List<FormationDesc> Items => Instance.items;

    /// <summary>
    /// Getter names are PascalCase spellings of the lowercase fields, with underscores kept where
    /// the field has them, so WolfBerserker_HammerWall2 returns wolfberserker_hammerwall2.
    /// </summary>
    public static FormationDesc ArcherWall2 => Instance.archerwall2;

    public static FormationDesc ArcherWall4 => Instance.archerwall4;

    public static FormationDesc ArcherWall6 => Instance.archerwall6;

    public static FormationDesc ArmorEinherjarHammerWoodSpikesWall2 => Instance.armoreinherjarhammerwoodspikeswall2;

    public static FormationDesc ArmorSpearWall4 => Instance.armorspearwall4;

    public static FormationDesc ArmorSpearWoodShieldWall6 => Instance.armorspearwoodshieldwall6;

    public static FormationDesc ArmorSwordStream2 => Instance.armorswordstream2;

    public static FormationDesc ArmorSwordWall6 => Instance.armorswordwall6;

    public static FormationDesc BasicSwordStream2 => Instance.basicswordstream2;

    public static FormationDesc HammerMetalSpikeShield_ArcherStream1 => Instance.hammermetalspikeshield_archerstream1;

    public static FormationDesc HammerWoodSpikeShield_BomberStream1 => Instance.hammerwoodspikeshield_bomberstream1;

    public static FormationDesc HammerWoodSpikeShield_SwordStream1 => Instance.hammerwoodspikeshield_swordstream1;

    public static FormationDesc Rambokk_SwordStream1 => Instance.rambokk_swordstream1;

    public static FormationDesc SpearMetalShield_SwordStream1 => Instance.spearmetalshield_swordstream1;

    public static FormationDesc SpearMetalShield_SwordStream2 => Instance.spearmetalshield_swordstream2;

    public static FormationDesc SpearWoodShield_SwordStream2 => Instance.spearwoodshield_swordstream2;

    public static FormationDesc SpearWoodShieldWall6 => Instance.spearwoodshieldwall6;

    public static FormationDesc SpearWoodSpikeShield_TrellStream4 => Instance.spearwoodspikeshield_trellstream4;

    public static FormationDesc SwordCluster3_3 => Instance.swordcluster3_3;

    public static FormationDesc SwordMetalShield_BomberStream1 => Instance.swordmetalshield_bomberstream1;

    public static FormationDesc SwordMetalShield_SupporterStream1 => Instance.swordmetalshield_supporterstream1;

    public static FormationDesc SwordMetalShield_SwordStream1 => Instance.swordmetalshield_swordstream1;

    public static FormationDesc SwordMetalShield_SwordStream2 => Instance.swordmetalshield_swordstream2;

    public static FormationDesc SwordMetalSpikeShield_BomberStream1 => Instance.swordmetalspikeshield_bomberstream1;

    public static FormationDesc SwordWoodShield_ArcherStream1 => Instance.swordwoodshield_archerstream1;

    public static FormationDesc SwordWoodShield_SupporterStream1 => Instance.swordwoodshield_supporterstream1;

    public static FormationDesc SwordWoodShield_TrellStream4 => Instance.swordwoodshield_trellstream4;

    public static FormationDesc SwordWoodShieldWall2 => Instance.swordwoodshieldwall2;

    public static FormationDesc TimCan_ArcherStream1 => Instance.timcan_archerstream1;

    public static FormationDesc TimCan_ArmoredSpearStream1 => Instance.timcan_armoredspearstream1;

    public static FormationDesc TimCan_BerserkerStream1 => Instance.timcan_berserkerstream1;

    public static FormationDesc TimCan_SwordStream1 => Instance.timcan_swordstream1;

    public static FormationDesc TimCan_SwordStream2 => Instance.timcan_swordstream2;

    public static FormationDesc TrellStream4 => Instance.trellstream4;

    public static FormationDesc Valkyrie_SwordStream1 => Instance.valkyrie_swordstream1;

    public static FormationDesc WolfBerserker_HammerCluster => Instance.wolfberserker_hammercluster;

    public static FormationDesc WolfBerserker_HammerWall2 => Instance.wolfberserker_hammerwall2;

    public static FormationDesc WolfBerserker_SpearCluster => Instance.wolfberserker_spearcluster;

    public static FormationDesc WolfBerserker_SwordCluster => Instance.wolfberserker_swordcluster;

    public static FormationDesc WolfBerserker_SwordWall2 => Instance.wolfberserker_swordwall2;

    public static FormationDesc WolfBerserker_ValkyrieWall2 => Instance.wolfberserker_valkyriewall2;

    public static FormationDesc WolfBerserkerMetalShield_HammerCluster => Instance.wolfberserkermetalshield_hammercluster;

    public static FormationDesc WolfBerserkerMetalShield_HammerWall2 => Instance.wolfberserkermetalshield_hammerwall2;

    public static FormationDesc WolfBerserkerMetalShield_SwordWall2 => Instance.wolfberserkermetalshield_swordwall2;

    /// <summary>
    /// Like every getter here, this reads Instance on each call and caches nothing, so reassigning
    /// the field at runtime shows on the next read.
    /// </summary>
    public static FormationDesc WolfBerserkerWoodSpikeShield_TrellStreamWall8 => Instance.wolfberserkerwoodspikeshield_trellstreamwall8;

    /// <summary>
    /// Entries are tested with desc.Name == name, exact and case-sensitive; a formation placed only
    /// in a named field and not in items is never found.
    /// </summary>
    public static FormationDesc FindByName(string name)
    {
        return Items.FindFirstOrDefault((desc) => desc != null && desc.Name == name);
    }

    /// <summary>
    /// Null or empty input returns null, unlike a search with no hits, which returns an empty list.
    /// Worked case: names ["trellstream4", "TrellStream4"] against items holding one entry named
    /// trellstream4 gives a one-element list, since the second name differs in case and the first
    /// matches that entry once.
    /// </summary>
    public static List<FormationDesc> FindByNames(params string[] names)
    {
        if (names == null || names.Length == 0)
            return null;

        // FindAll keeps items order and builds a new list; Enumerable.Contains rescans names for
        // every entry, so 45 entries against 3 names costs up to 135 string comparisons.
        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }

    /// <summary>
    /// List overload with identical behaviour; List&lt;string&gt;.Contains does the same linear
    /// scan, and a null entry in names matches entries whose Name is null.
    /// </summary>
    public static List<FormationDesc> FindByNames(List<string> names)
    {
        if (names == null || names.Count == 0)
            return null;

        return Items.FindAll(desc => desc != null && names.Contains(desc.Name));
    }
}

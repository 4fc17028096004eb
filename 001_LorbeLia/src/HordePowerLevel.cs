using System;
using UnityEngine;

[Serializable]
public class HordePowerLevel {
    // each new level changes the fired ability and colors the effect. the firing button is colored with the last ability's color

    [SerializeField]
    private int limit; // the fill amount when you upgrade to this level
    public int Limit { get { return limit; } }

    [SerializeField]
    private AbilityDesc abilityDesc;
    public AbilityDesc AbilityDesc { get { return abilityDesc; } }

    public Ability Spell { get; private set; }

    [SerializeField]
    private Color abilityColor; // the fired ability's effect gets tinted with this color
    public Color Color { get { return abilityColor; } }

    /// <summary>
    /// Adds the spell as a component on the HordeStage object, so HordeStage must already exist; a
    /// missing description or a Logic type that is not an Ability leaves Spell null.
    /// </summary>
    public void Init() {
        if (abilityDesc == null) {
            Log.ErrorNullRef("Horde", "abilityDesc");
            return;
        }

        Spell = Singleton<HordeStage>.Instance.gameObject.AddComponent(abilityDesc.Logic) as Ability;
        if (Spell == null) {
            Log.ErrorNullRef("Horde", "spell");
            return;
        }

        // Desc is set before Clear so the reset can use the description.
        Spell.Desc = abilityDesc;
        Spell.Clear();
    }
}

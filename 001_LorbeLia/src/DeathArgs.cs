/// <summary>
/// Bundles the details of a death: where it happened, which unit died, which unit description or
/// ability killed it, and whether it was a suicide. IsKilledBy checks a card's troll, viking and
/// spell parts, and each match needs a non-null killer equal to that part.
/// </summary>
public class DeathArgs
{
    public Death Death;

    public Grid Grid;
    
    public Unit Unit;
    
    public UnitDesc KilledByUnit;

    public AbilityDesc KilledByAbility;

    public bool Suicide;

    public bool IsKilledBy(CardDesc card)
    {
        return IsKilledByUnit(card.Troll) || IsKilledByUnit(card.Viking) || IsKilledByAbility(card.Spell);
    }

    public bool IsKilledByUnit(UnitDesc unit)
    {
        return KilledByUnit != null && KilledByUnit == unit; // == because of lazy variables in Unity.
    }

    public bool IsKilledByAbility(AbilityDesc ability)
    {
        return KilledByAbility != null && KilledByAbility == ability; // == because of lazy variables in Unity.
    }

    public override string ToString()
    {
        return "DeathArgs {Death: " + Death + ", Grid: " + Grid + ", Unit: " + Unit + ", KilledByUnit: " + KilledByUnit + ", KilledByAbility: " + KilledByAbility + "}";
    }
}

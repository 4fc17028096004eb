/// <summary>
/// Each action swaps the unit's active ability for the next one in Desc.Abilities, wrapping around.
/// With three entries, index goes 0, 1, 2, 0: the ability for the current tag is removed and the
/// next is added.
/// </summary>
public class ToggleAbility : Ability
{
    private int index;

    public ToggleAbility() { }

    public ToggleAbilityDesc Desc
    {
        get { return base.Desc as ToggleAbilityDesc; }
    }

    protected override void DoAction()
    {
        base.DoAction();

        Ability current = this.Unit.AI.GetAbility(this.Desc.Abilities[this.index].Tag);
        this.index = (this.index + 1) % this.Desc.Abilities.Length;
        Ability next = this.Unit.AI.GetAbility(this.Desc.Abilities[this.index].Tag);

        this.Unit.AI.RemoveAbility(current);
        this.Unit.AI.AddAbility(next);
    }
}

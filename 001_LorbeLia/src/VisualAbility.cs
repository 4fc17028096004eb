/// <summary>
/// Adds nothing to the base Ability action; it only runs base.DoAction.
/// </summary>
public class VisualAbility : Ability
{
    public VisualAbility() { }

    public VisualAbilityDesc Desc
    {
        get { return base.Desc as VisualAbilityDesc; }
    }

    protected override void DoAction()
    {
        base.DoAction();
    }
}

/// <summary>
/// Moves the troll to Args.Grid. If another troll is idling there, the two swap registry places and
/// positions, and the other troll's ability is interrupted. If the grid is free, the troll reserves
/// it. IsValid accepts a grid with an idling troll, or one reserved neither by a troll nor for this
/// unit's desc. If a troll holds the reservation and none is idling there, nothing moves, but the
/// special ability is cleared in every case.
/// </summary>
public class TeleportAbility : Ability
{
    public TeleportAbility() { }

    public TeleportAbilityDesc Desc
    {
        get { return base.Desc as TeleportAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        Troll who = Stage.Instance.Registry.GetSomeIdlingTroll(args.Grid);
        return who || (!Stage.Instance.Registry.IsReservedByTroll(args.Grid) && !Stage.Instance.Registry.IsReserved(args.Grid, this.Unit.Desc));
    }
    
    protected override void DoAction()
    {
        base.DoAction();

        bool valid = true;

        Troll who = this.Unit as Troll;
        Troll with = Stage.Instance.Registry.GetSomeIdlingTroll(this.Args.Grid);

        if (with == null && Stage.Instance.Registry.IsReservedByTroll(Args.Grid))
        {
            valid = false;
        }

        if (valid)
        {
            if (with)
            {
                Stage.Instance.Registry.SwapTrolls(who, with);
                with.AI.InterruptAbility();
                with.Position = Stage.Instance.Field.ToWorld(who.Grid);
            }
            else
            {
                Stage.Instance.Registry.Reserve(Args.Grid, who);
            }

            who.AI.InterruptAbility();
            who.Position = Stage.Instance.Field.ToWorld(Args.Grid);
        }

        who.AI.SwapSpecialAbility(null);
    }
}

/// <summary>
/// Succeeds when every protected unit is at full health, and records the first protected unit's
/// object as the reason.
/// </summary>
public class HealObjective : Objective
{
    public new HealObjectiveDesc Desc
    {
        get { return (HealObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        var s = Stage.Instance;
        // With no protected units the objective stays pending, because Exists on an empty list
        // would report nothing outstanding.
        if (s.ProtectedUnits.Count > 0)
        {
            var outstandingHealUnit = s.ProtectedUnits.Exists((unit) => unit.HealthPercent < 1);
            if (!outstandingHealUnit)
            {
                ReasonObject = s.ProtectedUnits[0].GameObject;
                State = ObjectiveState.Success;
            }
        }
    }
}

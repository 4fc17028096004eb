/// <summary>
/// Fails the objective as soon as any entry in the stage's protected unit list is null. It never
/// sets success itself, and an empty list never fails.
/// </summary>
public class ProtectUnitObjective : Objective
{
    public new ProtectUnitObjectiveDesc Desc
    {
        get { return (ProtectUnitObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        var stage = Stage.Instance;
        bool hasAliveUnits = true;
        for (int i = 0; i < stage.ProtectedUnits.Count; i++)
        {
            if (stage.ProtectedUnits[i] == null)
            {
                hasAliveUnits = false;
            }
        }
        if(!hasAliveUnits)
        {
            State = ObjectiveState.Failure;
        }
    }
}

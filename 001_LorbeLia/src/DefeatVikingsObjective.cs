/// <summary>
/// Succeeds once the last spawn has passed and the count of removed vikings has reached the level's
/// total viking count.
/// </summary>
public class DefeatVikingsObjective : Objective
{
    public new DefeatVikingsObjectiveDesc Desc
    {
        get { return (DefeatVikingsObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        var s = Stage.Instance;
        if (s.LastSpawnPast && s.VikingsRemoved >= s.TotalVikingsInLevel)
        {
            State = ObjectiveState.Success;
        }
    }
}

/// <summary>
/// Succeeds once a boss has spawned and the stage's boss reference has become null, recording the
/// boss object as the reason.
/// </summary>
public class DefeatBossObjective : Objective
{
    public new DefeatBossObjectiveDesc Desc
    {
        get { return (DefeatBossObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        var s = Stage.Instance;
        if (s.BossSpawned && s.Boss == null)
        {
            ReasonObject = s.BossObject;
            State = ObjectiveState.Success;
        }
    }
}

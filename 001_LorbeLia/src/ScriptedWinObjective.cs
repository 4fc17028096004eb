/// <summary>
/// Succeeds once the stage's scripted win flag is set. Nothing here makes it fail.
/// </summary>
public class ScriptedWinObjective : Objective
{
    public new ScriptedWinObjectiveDesc Desc
    {
        get { return (ScriptedWinObjectiveDesc)base.Desc; }
    }

    protected override void DoCheck()
    {
        var stage = Stage.Instance;
        if(stage.ScriptedWin)
        {
            State = ObjectiveState.Success;
        }
    }
}

/*
 * Fails the objective as soon as any viking stands left of the column set by the description's
 * Line. When debug god mode is on, only a warning is logged and the objective keeps running.
 */
using System.Collections.Generic;

public class HoldLineObjective : Objective
{
    public new HoldLineObjectiveDesc Desc
    {
        get { return (HoldLineObjectiveDesc)base.Desc; }
    }

    /// <summary>
    /// The same list is passed to the registry on each check, so no new list is allocated per call.
    /// </summary>
    List<Viking> allVikings = new List<Viking>(10);
    protected override void DoCheck()
    {
        Stage.Instance.Registry.PutEntitiesInto(allVikings);
        var field = Stage.Instance.Field;
        // The line's world x comes from grid cell (Line, 0), and a viking strictly left of that x
        // has crossed it.
        var evilViking = allVikings.Find(viking =>  viking.transform.position.x < field.ToWorld(new Grid(Desc.Line, 0)).x);
        if(evilViking == null)
        {
            return;
        }
        if (Singleton<DebugSettings>.Instance.GodMode)
        {
            Log.Warn("Game", "Your ass was saved by God Mode!");
        }
        else
        {
            ReasonObject = evilViking.GameObject;
            State = ObjectiveState.Failure;
        }
    }
}

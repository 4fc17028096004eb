/*
 * Drops one meteor per action. It targets a random Viking inside the configured grid box, or a
 * random unreserved grid when no Viking is there. The meteor takes the owning unit's side.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MeteorStormAbility : Ability
{
    #region Implementation

    public new MeteorStormAbilityDesc Desc { get { return base.Desc as MeteorStormAbilityDesc; } }

    /// <summary>
    /// Keeps only Vikings that pass the area match for the box from GridMin to GridMax.
    /// </summary>
    private List<Viking> GetTargets()
    {
        var targets = Stage.Instance.Registry.GetUnits<Viking>();
        targets.RemoveAll(e => !Registry.IsAreaMatch(e, (Grid)Desc.GridMin, (Grid)Desc.GridMax));
        return targets;
    }

    protected override void DoAction()
    {
        base.DoAction();
        Grid grid;
        var targets = GetTargets();
        if (targets.Count > 0)
        {
            // The int overload of Random.Range excludes its maximum, so the index stays within
            // 0..Count-1.
            var target = targets[UnityEngine.Random.Range(0, targets.Count)];
            grid = target.Grid;
        }
        else
        {
            // Fallback when no target is in range: an unreserved grid no further right than
            // GridMax.x. No meteor is dropped when no such grid exists.
            var grids = Stage.Instance.Registry.GetUnreservedGrids();
            grids.RemoveAll(e => e.x > Desc.GridMax.x);
            if (grids.Count == 0)
            {
                return;
            }
            grid = grids[UnityEngine.Random.Range(0, grids.Count)];
        }
        var destination = Stage.Instance.Field.ToWorld(grid);
        var meteor = Stage.Instance.AddMeteor(destination, Desc.Meteor);
        // The side is set only when both the meteor and the owning unit exist.
        if (meteor != null && Unit != null)
        {
            meteor.Side = Unit.Side;
        }
    }

    #endregion
}

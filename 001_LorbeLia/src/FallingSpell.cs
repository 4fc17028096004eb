/*
 * Strikes the units in a horizontal strip centred on the click: units of class Normal get a
 * one-shot hit with the spell's death setting, others take the plain ranged hit and a stun, and a
 * Boulder tile at the clicked cell is hit as well. IsValid and DoAction each build the list
 * through GetTargets, so validation stores a preview in args.Targets while the action recomputes
 * it from Args.
 */
using UnityEngine;
using System.Collections.Generic;


public class FallingSpell : Ability {
    public FallingSpellDesc Desc {
        get { return base.Desc as FallingSpellDesc; }
    }


    public FallingSpell() {
    }


    public override bool IsValid(AbilityArgs args) {
        if (!base.IsValid(args)) {
            return false;
        }
       
        args.Targets = GetTargets(args);
        return true;
    }


    #region Get Targets

    /// <summary>
    /// The strip takes the click's x position but the y of the clicked cell's world point, and
    /// spans Desc.Range in total; with Range 4 and x 10 it covers x 8 to 12.
    /// </summary>
    private List<Unit> GetTargets(AbilityArgs args) {
        Vector2 gridClick = PausableSingleton<Stage>.Instance.Field.ToWorld(args.Grid);
        Vector2 pos = new Vector2(args.Position.x, gridClick.y);
        Range range = new Range(pos - new Vector2(Desc.Range * 0.5f, 0), pos + new Vector2(Desc.Range * 0.5f, 0));
        return PausableSingleton<Stage>.Instance.Registry.GetUnits<Unit>(this, range, null);
    }

    #endregion


    #region Action

    protected override void DoAction() {
        base.DoAction();

        List<Unit> targets = GetTargets(Args);

        HitArgs hitArgs = new HitArgs(AttackType.Ranged, Desc, null, this);

        for (int i = 0; i < targets.Count; i++) {
            Unit unit = targets[i];
            if(unit.Desc.Class == UnitClass.Normal) {
                HitArgs killHit = new HitArgs(hitArgs) {
                    OneShot = true,
                    Death = Desc.Death
                };
                unit.Hit(killHit);
            } else { 
                unit.Hit(hitArgs);
                unit.OnStun(Desc.StunEffectDuration);
            }
        }

        Tile t = PausableSingleton<Stage>.Instance.Registry.GetTile(Args.Grid);

        if (t.Property == TileProperty.Boulder) {
            t.DoHit(3, TileProperty.Normal);
        }
    }

    #endregion
}

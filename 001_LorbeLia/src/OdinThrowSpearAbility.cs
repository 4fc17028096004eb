/*
 * After a delay of Desc.Duration, strikes the 3 by 3 block of grids centred on Args.Grid, heats
 * the centre tile toward lava and finishes the action. One HitArgs object is reused for every
 * unit, and only its Damage changes, based on where the unit stands relative to the centre.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Кидания копья в область (обведено на карте). Есть только эпицентр, в котором урон выше, и область, в которой урон меньше, но есть.
/// </summary>
public class OdinThrowSpearAbility : Ability
{
    /// <summary>
    /// This buffer is filled by GetUnitsMatchArea for each area hit, and the same list instance
    /// serves every cast.
    /// </summary>
    private readonly List<Unit> targets = new List<Unit>();

    public OdinThrowSpearAbility()
    {
    }

    public OdinThrowSpearAbilityDesc Desc
    {
        get { return base.Desc as OdinThrowSpearAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        return true;
    }

    protected override void DoAction()
    {
        if (Visual)
        {
            Visual.DoAction(this);
        }

        StartPausableCoroutine(Action());
    }

    private void AreaHit()
    {
        // The corners lie one grid away in each direction, so a centre at (4,2) gives an area from
        // (3,1) to (5,3).
        Grid bottomLeft = new Grid(Args.Grid.x - 1, Args.Grid.y - 1);
        Grid topRight = new Grid(Args.Grid.x + 1, Args.Grid.y + 1);

        HitArgs hitArgs = new HitArgs
        {
            AttackType = AttackType.Ranged,
            DamageType = Desc.DamageType,
            Direction = Desc.DamageDirection,
            Attacker = this.Unit,
            OneShot = Desc.OneShot,
            Death = Desc.Death
        };

        GetUnitsMatchArea(this.targets, bottomLeft, topRight);

        for (int i = 0; i < this.targets.Count; i++)
        {
            Unit unit = this.targets[i];

            if (unit.Grid.x == Args.Grid.x && unit.Grid.y == Args.Grid.y)
            {
                hitArgs.Damage = Desc.EpicentreDamage;
            }
            else if (unit.Grid.x == Args.Grid.x || unit.Grid.y == Args.Grid.y)
            {
                hitArgs.Damage = Desc.NearDamage;
            }
            else
            {
                hitArgs.Damage = Desc.FarDamage;
            }

            unit.Hit(hitArgs);
        }

        // тряхануть			
        if (Desc.CameraShake)
        {
            CameraEffect.Instance.Shake(null);
        }

        if (Desc.Vibration)
        {
            VibrationService.Instance.Vibrate();
        }

    }

    private IEnumerator Action()
    {
        yield return WaitForSeconds(Desc.Duration);
        AreaHit();

        Tile tile = Stage.Instance.Registry.GetTile(Args.Grid);
        if (tile.Property != TileProperty.Lava) // если клетка с лавой не нагреваем
        {
            tile.DoHit(Desc.TileDamage, TileProperty.Lava);
        }

        OnFinishedAction();
    }
}

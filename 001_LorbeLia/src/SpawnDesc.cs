/*
 * Serializable spawn entry: a formation, unit, random unit or item, a number and per-lane disable
 * flags, with a clone method and a boss check.
 */
using System;

using UnityEngine;

[Serializable]
public class SpawnDesc
{
    public FormationDesc Formation;
    public UnitDesc Unit;
    public RandomUnitDesc RandomUnit;
    public ItemDesc Item;
    public int Number;
    public bool[] DisabledLanes;

    public SpawnDesc() { }

    public SpawnDesc Clone()
    {
        SpawnDesc desc = new SpawnDesc();

        desc.Formation = Formation;
        desc.RandomUnit = RandomUnit;
        desc.Unit = Unit;
        desc.Item = Item;
        desc.Number = Number;

        // DisabledLanes gets a new array so the clone's lane flags can change without touching the
        // source; the descriptor fields are shared references.
        desc.DisabledLanes = new bool[DisabledLanes.Length];
        Array.Copy(DisabledLanes, desc.DisabledLanes, desc.DisabledLanes.Length);

        return desc;
    }

    public bool IsBoss
    {
        get
        {
            // A set formation decides alone: the spawn is a boss spawn if any formation unit has
            // the Boss class, whatever Unit holds.
            if (Formation)
            {
                foreach (var unit in Formation.Units)
                {
                    if (unit.Unit.Class == UnitClass.Boss)
                        return true;
                }

                return false;
            }

            // Without a formation, only a VikingDesc unit can count as a boss; other unit types
            // give false.
            VikingDesc viking = Unit as VikingDesc;
            if (viking != null && viking.Class == UnitClass.Boss)
                return true;

            return false;
        }
    }

    public override string ToString()
    {
        return "SpawnDesc {Formation=" + Formation + ", Unit=" + Unit + ",  Number=" + Number + "}";
    }
}

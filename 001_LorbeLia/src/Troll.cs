/*
 * A unit on the Trolls side whose update runs only while the stage is fighting. Each frame it
 * plays or stops ReadyEffect to follow the AI's special ability, and it kills the troll once its
 * grid column is left of the field. Its death is recorded in LevelStats before the base death
 * handling runs.
 */
using UnityEngine;

public class Troll : Unit
{
    public Effect ReadyEffect;
    public bool Moving;
    public bool RegenerationPenalty;
    public Grid ReservedGrid = new Grid(-1, -1);

    private float lastRegenTime;
    private float regenAccumulator;

    public TrollAI AI
    {
        get { return base.AI as TrollAI; }
    }

    public TrollDesc Desc
    {
        get { return base.Desc as TrollDesc; }
    }

    protected override float GetZ(int gridX, int gridY)
    {
        // The Z comes from the row first, then a fixed layer of 3, then the column.
        return ZSorter.GetZ(gridY, 3, gridX);
    }

    public override UnitSide Side
    {
        get { return UnitSide.Trolls; }
    }

    protected override void PausableUpdate()
    {
        if (!Stage.Instance.Fight)
        {
            return;
        }

        base.PausableUpdate();

        if (this.AI.IsSpecialAbilityReady)
        {
            if (ReadyEffect.Prefab && !ReadyEffect.Playing)
            {
                ReadyEffect.Play();
            }
        }
        else
        {
            if (ReadyEffect.Playing)
            {
                ReadyEffect.Stop();
            }
        }

        if (Grid.x < Stage.Instance.Field.Min.x)
        {
            Kill(global::Death.Regular, null, null, false, false);
        }
        
        if (!Mathf.Approximately(HealthPercent, 1f))
        {
            // Healing needs RegenPenalyTime to have passed since the last hit and at least one
            // second since the last heal. RegenPoints is truncated to an integer.
            if (Stage.Instance.Time > LastHitTime + Constants.Instance.RegenPenalyTime &&
                Stage.Instance.Time > lastRegenTime + 1)
            {
                lastRegenTime = Stage.Instance.Time;
                Heal((int)(Desc.RegenPoints), false);
            }
        }
    }

    public override void OnDie(DeathArgs args)
    {
        LevelStats.Instance.TrollLost(Desc);

        base.OnDie(args);
    }
}

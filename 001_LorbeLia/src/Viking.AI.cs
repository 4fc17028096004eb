/*
 * Base Viking AI that, after the shared Advance, checks the unit's world x against the left edge
 * of the field. Passing that edge destroys this AI component, and in god mode the unit as well.
 * Coming within 3 world units of the edge turns a warning pulse on, and leaving that band turns it
 * off again.
 */
using UnityEngine;

public class VikingAI : AI
{
    private const string OnWarningPulse = "OnWarningPulse";

    public bool PulseDisabled;

    private bool pulsing;

    protected Viking Unit
    {
        get { return (Viking) base.Unit; }
    }

    protected override void Advance()
    {
        base.Advance();
        var stage = PausableSingleton<Stage>.Instance;
        var death = Transform.position.x < stage.Field.ToWorld(stage.Field.Min).x;
        if (death)
        {
            PoolService.Destroy(this);
            if (Singleton<DebugSettings>.Instance.GodMode)
            {
                stage.DestroyUnit(Unit);
            }
        }
        // The pulsing flag makes the message go out only when the band is crossed, e.g. with the
        // edge at x 0 the pulse starts below 3 and stops at 3 or more; PulseDisabled blocks both
        // messages.
        if (!pulsing)
        {
            var lowHP = Transform.position.x < stage.Field.ToWorld(stage.Field.Min).x + 3;
            if (lowHP && !PulseDisabled)
            {
                pulsing = true;
                SendMessage(OnWarningPulse, true);
            }
        }
        else
        {
            var boost = Transform.position.x < stage.Field.ToWorld(stage.Field.Min).x + 3;
            if (!boost && !PulseDisabled)
            {
                pulsing = false;
                SendMessage(OnWarningPulse, false);
            }
        }
    }
}

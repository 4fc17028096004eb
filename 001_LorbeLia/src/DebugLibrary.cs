/*
 * Debug actions that call Hit with a fixed amount of damage: 50 on every registered Viking, or 200
 * on the stage boss. Each action logs a warning first, so its use shows in the log.
 */
using UnityEngine;

public static class DebugLibrary
{
    public static void Inflict50AllVikings()
    {
        Log.Warn("Debug", "Inflict 50 all vikings.", null);
        // Returns without doing anything if there is no stage or it has no registry. Null Vikings
        // in the result are skipped.
        if (!Stage.HasInstance() || Stage.Instance.Registry == null)
        {
            return;
        }
        var vikings = Stage.Instance.Registry.GetEntities<Viking>();
        foreach (var viking in vikings)
        {
            if (viking != null)
            {
                viking.Hit(new HitArgs
                        {
                            Damage = 50,
                        });
            }
        }
    }

    public static void Inflict200Boss()
    {
        Log.Warn("Debug", "Inflict 200 boss.", null);
        // Only a boss that is not null is hit.
        var boss = Stage.Instance.Boss;
        if (boss != null)
        {
            boss.Hit(new HitArgs
                    {
                        Damage = 200,
                    });
        }
    }
}

/*
 * Picks one unit from the targeted grid area and removes it from the stage. It stuns the unit,
 * waits Desc.Duration of stage time in a pausable coroutine, then kills it. IsValid only checks
 * that some unit matches the area, while DoAction does the picking and starts the coroutine. The
 * coroutine calls OnFinishedAction whether or not a target was found.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackHoleSpell : Ability
{
    /// <summary>
    /// Buffer passed to GetUnitsMatchArea on each cast.
    /// </summary>
    readonly List<Unit> targets = new List<Unit>();
    
    public BlackHoleSpell()
    {
    }

    public BlackHoleSpellDesc Desc { get { return base.Desc as BlackHoleSpellDesc; } }

    public override bool IsValid(AbilityArgs args)
    {
        return UnitExistsMatchArea(args.Grid, args.Grid);
    }

    protected override void DoAction()
    {
        GetUnitsMatchArea(targets, Args.Grid, Args.Grid);
        // Unity's integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
        // can be chosen.
        Args.Target = targets[Random.Range(0, targets.Count)];
        if (Args.Target)
            base.DoAction();
        StartPausableCoroutine(Action());
    }

    private IEnumerator Action()
    {
        if (Args.Target)
        {
            PausableSingleton<Stage>.Instance.RemoveUnit(Args.Target);
            Args.Target.OnStun();
            float startTime = PausableSingleton<Stage>.Instance.Time;
            // Polls once per frame against Stage time.
            while (PausableSingleton<Stage>.Instance.Time < startTime + Desc.Duration)
            {
                yield return null;
            }
            Args.Target.Kill(Desc.Death, null, Desc, true, false);
            if (PausableSingleton<MultiplayerLevel>.Instance.Game != null)
            {
                List<MultiplayerGame.GameEventData> eventData = new List<MultiplayerGame.GameEventData>
                {
                    new MultiplayerGame.GameEventData{ UnitName = Args.Target.Desc.Name, ItemName = Args.Target.ItemDesc ? Args.Target.ItemDesc.Name : null },
                };
                PausableSingleton<MultiplayerLevel>.Instance.AddEvent(new MultiplayerGame.GameEvent
                {
                    Name = Desc.Name,
                    X = Args.Grid.x < Desc.MinX ? Desc.MinX : Args.Grid.x,
                    Y = Args.Grid.y,
                    EventData = eventData
                });
            }
        }
        OnFinishedAction();
    }
}

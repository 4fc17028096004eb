/*
 * Runs a pausable coroutine for Desc.Duration that, frame by frame, captures units found at the
 * clicked cell: each is stripped of its abilities other than MoveAheadAbility, clipped visually
 * from the cell's screen x, and removed from the stage. When time runs out the captured units are
 * destroyed through the pool, a multiplayer event listing them is recorded if a game is active,
 * and OnFinishedAction ends the ability. The targets field carries the captured set across frames
 * and is cleared at each start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RiftSpell : Ability {
    /// <summary>
    /// Units already captured in this cast; checked each frame so a unit matched again later is
    /// processed only once.
    /// </summary>
    private readonly List<Unit> targets = new List<Unit>();
    private readonly List<Unit> newTargets = new List<Unit>();


    public RiftSpellDesc Desc {
        get { return base.Desc as RiftSpellDesc; }
    }
    

    public RiftSpell() { 
    }


    public override bool IsValid(AbilityArgs args) {
        return base.IsValid(args);
    }


    protected override void DoAction() {
        base.DoAction();
        StartPausableCoroutine(Action());
    }


    private IEnumerator Action() {
        float time = 0;

        targets.Clear();

        // Computed once, so every captured unit is clipped at the same viewport x, which runs from
        // 0 at the screen's left edge to 1 at its right.
        Vector3 posViewport = Camera.main.WorldToViewportPoint(PausableSingleton<Stage>.Instance.Field.ToWorld(Args.Grid));
        float clipLeft = posViewport.x;

        while (time < Desc.Duration) {
            GetUnitsMatchArea(newTargets, Args.Grid, Args.Grid);
            for(int i = 0; i < newTargets.Count; i++) {
                Unit target = newTargets[i];
                if(!targets.Contains(target)) {
                    targets.Add(target);
                    for(int abilityId = 0; abilityId < target.AI.abilities.Count; abilityId++) {
                        Ability ability = target.AI.abilities[abilityId];
                        if(!(ability is MoveAheadAbility)) {
                            target.AI.RemoveAbility(ability);
                        }

                    }
                    for (int j = 0; j < target.GetComponentsInChildren<Renderer>().Length; j++) {
                        Renderer childRenderer = target.GetComponentsInChildren<Renderer>()[j];
                        if (childRenderer.material.HasProperty("_ClipLeft")) {
                            childRenderer.material.SetFloat("_ClipLeft", clipLeft);
                        }
                    }

                    PausableSingleton<Stage>.Instance.RemoveUnit(target, true);
                }
            }

            time += deltaTime;
            yield return null;
        }

        for (int i = 0;i < targets.Count;i++) {
            Unit target = targets[i];
            PoolService.Destroy(target.gameObject);
        }

        // The event is only written when a multiplayer game exists; ItemName stays null for units
        // with no ItemDesc.
        if (PausableSingleton<MultiplayerLevel>.Instance.Game != null) {

            List<MultiplayerGame.GameEventData> eventData = new List<MultiplayerGame.GameEventData>();
            for (int i = 0; i < targets.Count; i++) {
                Unit target = targets[i];
                eventData.Add(new MultiplayerGame.GameEventData() {
                    UnitName = target.Desc.Name,
                    ItemName = target.ItemDesc ? target.ItemDesc.Name : null
                });
            }

            PausableSingleton<MultiplayerLevel>.Instance.AddEvent(new MultiplayerGame.GameEvent() {
                Name = Desc.Name,
                X = Args.Grid.x,
                Y = Args.Grid.y,
                EventData = eventData
            });
        }

        OnFinishedAction();
    }

}

/*
 * Victim Viking scripted as a one-way sequence. Start removes every non-Slave ability. Successive
 * ticks then add the appearance ability, swap it for the tagged action once appearance is used,
 * and remove the action once that is used. This leaves the unit in Idle with only its Slave
 * abilities.
 */
using UnityEngine;

public class VikingVictimAI : VikingAI
{
    private const string AppearanceTag = "Appearance";

    public string ActionTag;

    private Ability appearance;

    private Ability action;

    private AIState state;

    protected override void Start()
    {
        appearance = GetAbility(AppearanceTag);
        action = GetAbility(ActionTag);
        // Iterates over a copy because RemoveAbility changes the abilities list.
        var init = new System.Collections.Generic.List<Ability>(abilities);
        foreach (var ability in init)
        {
            if (ability.Desc.Priority != AbilityPriority.Slave)
            {
                RemoveAbility(ability);
            }
        }
        base.Start();
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Init:
                AddAbility(appearance);
                state = AIState.Appearance;
                break;
            case AIState.Appearance:
                if (appearance.Used)
                {
                    RemoveAbility(appearance);
                    AddAbility(action);
                    state = AIState.Action;
                }
                break;
            case AIState.Action:
                if (action.Used)
                {
                    RemoveAbility(action);
                    state = AIState.Idle;
                }
                break;
            // Idle is final; no case leaves it, so later ticks only run base.Advance.
            case AIState.Idle:
                break;
        }
        base.Advance();
    }

    private enum AIState
    {
        Init,
        Appearance,
        Action,
        Idle
    }
}

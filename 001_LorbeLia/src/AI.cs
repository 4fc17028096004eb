/*
 * Drives a unit's ability use on each pausable update. PausableUpdate calls Advance when the stage
 * is fighting and the unit is free. Advance picks or resumes an ability and hands it to Cast,
 * which only records it; PausableUpdate then performs the actual ability.Cast in the same pass.
 * Interrupting a suspendable ability parks it with its arguments until the interrupting cast
 * finishes.
 */
using UnityEngine;

using System.Collections.Generic;

public class AI : PausableCoroutineBehaviour
{
    public Unit Unit;

    #region CastAbility

    /// <summary>
    /// Set by Cast and cleared once PausableUpdate performs the cast or InterruptAbility drops it;
    /// while it is true, Advance is not called.
    /// </summary>
    private bool castAbility;

    private Ability ability;

    private AbilityArgs args;

    private Ability suspendedAbility;

    private AbilityArgs suspendedAbilityArgs;

    #endregion

    public bool AbilityDisabled;

    protected virtual void Start()
    {
    }

    #region Abilities

    public List<Ability> abilities = new List<Ability>();

    /// <summary>
    /// Adds a component of the description's logic type, links it to this unit, its description and
    /// the child Visual matching its visual tag, then registers it.
    /// </summary>
    public Ability InitAbility(AbilityDesc desc)
    {
        Ability ability = GameObject.AddComponent(desc.Logic) as Ability;
        ability.Unit = Unit;
        ability.Desc = desc;
        ability.Visual = GetVisual(desc.VisualTag);

        if (!abilities.Contains(ability))
            abilities.Add(ability);

        return ability;
    }

    public Visual GetVisual(string tag)
    {
        // Returns the first child Visual whose Tag matches, or logs a warning and returns null.
        Visual[] visuals = GameObject.GetComponentsInChildren<Visual>();
        foreach (Visual v in visuals)
            if (tag.Equals(v.Tag)) return v;

        LogWarn("Game", "Didn't find a visual for " + tag);

        return null;
    }

    /// <summary>
    /// Enabling and disabling work by flag only, and the ability stays in the list either way;
    /// Clear runs each time it is re-enabled.
    /// </summary>
    public void AddAbility(Ability ability)
    {
        ability.Disabled = false;
        ability.Clear();
    }

    public void RemoveAbility(Ability ability)
    {
        ability.Disabled = true;
    }

    public Ability GetAbility(string tag)
    {
        return abilities.Find((Ability match) => tag.Equals(match.Desc.Tag));
    }

    #endregion

    /// <summary>
    /// Seconds left before an Auto ability may fire: Cast sets a random 0 to 0.5 s and Advance
    /// counts it down.
    /// </summary>
    private float DisableAutocast = 0;

    protected virtual void Advance()
    {
        // A parked ability takes precedence over choosing a new one.
        if (suspendedAbility)
        {
            // Wait until the interrupting ability has finished.
            if (ability && !ability.FinishedCast)
                return;

            Ability resumed = suspendedAbility;
            AbilityArgs resumedArgs = suspendedAbilityArgs;
            suspendedAbility = null;
            suspendedAbilityArgs = null;
            Cast(resumed, resumedArgs);
        }
        else
        {
            bool canCast = false;
            Ability a = null;
            Ability autocast = null;
            bool cannotCast = true;
            // Abilities are scanned in list order. The first enabled, non-Slave, non-Auto ability
            // that is valid and ready is cast. Of the Auto abilities, only the last one found is
            // kept, and it fires only when no other ability was even valid.
            for (int i = 0; i < abilities.Count; ++i)
            {
                a = abilities[i];
                if (a.Disabled) continue;
                if (a.Desc.Priority == AbilityPriority.Slave) continue;

                if (a.Desc.Priority == AbilityPriority.Auto)
                    autocast = a;
                else if (a.IsValid())
                {
                    cannotCast = false;
                    if (a.IsReady)
                    {
                        canCast = true;
                        break;
                    }
                }
            }

            if (canCast)
            {
                Cast(a);
            }
            else if (cannotCast && autocast)
            {
                // Example: with a delay of 0.3 at 60 fps, about 19 frames pass before it drops
                // below zero. autocast.Cast bypasses Cast, so the delay is not reset and stays
                // negative until the next chosen cast.
                if (DisableAutocast < 0)
                    autocast.Cast();
                else
                    DisableAutocast -= Time.deltaTime;
            }
        }
    }

    protected void Cast(Ability ability)
    {
        Cast(ability, new AbilityArgs());
    }

    public void Cast(Ability nextAbility, AbilityArgs nextArgs)
    {
        DisableAutocast = Random.Range(0f, 0.5f);

        InterruptAbility();

        this.ability = nextAbility;
        args = nextArgs;
        castAbility = true;
    }

    public void InterruptAbility()
    {
        // This also cancels a cast that was queued but not yet performed.
        castAbility = false;

        // interrupt the ability if it's not finished
        if (ability && !ability.FinishedCast)
        {
            ability.Interrupt();

            // store the ability for use after the interruption completes
            if (ability.Desc.Suspendable)
            {
                // Advance resumes it, once the interrupting ability finishes, before choosing anything else.
                suspendedAbility = ability;
                suspendedAbilityArgs = ability.Args;
            }
        }
    }

    #region PausableComponent Implementation

    public virtual void PausableUpdate()
    {
        // A cast queued by Advance here runs just below, in the same update.
        if (PausableSingleton<Stage>.Instance.Fight
            && !Unit.Locked && !Unit.Stunned
            && !castAbility)
        {
            Advance();
        }

        if (castAbility)
        {
            ability.Cast(args);
            castAbility = false;
        }

        // Every ability is ticked, disabled ones included, even when Advance is skipped.
        for (int i = 0; i < abilities.Count; ++i)
            abilities[i].PausableUpdate();
    }

    public virtual void OnDie(DeathArgs args)
    {
        PoolService.Destroy(this);
    }

    #endregion
}

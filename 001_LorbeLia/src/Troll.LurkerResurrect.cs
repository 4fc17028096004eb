/*
 * Drives a troll that comes out of the ground and then uses a drag ability, as a four-step state
 * machine advanced once per Advance call. Start strips every non-Slave ability and keeps dig and
 * drag aside. Init adds dig and starts both particle systems. Appearance waits for dig to be used,
 * then swaps in drag, destroys the butt object, stops the particles and sends the unit
 * underground. Phase waits for drag to be used, then fades the unit and ground out and removes the
 * unit from the stage. A pre-spawned unit starts in Appearance and passes through it on its first
 * tick without digging.
 */
using UnityEngine;

public class TrollLurkerAI : TrollAI
{
    public GameObject Particles1;

    public GameObject Particles2;

    public GameObject Ground;

    public GameObject Hands;

    public GameObject Butt;

    public string DigTag;

    public string DragTag;

    private const float fadeDelay = 0;

    private ParticleSystem particles1;

    private ParticleSystem particles2;

    private AIState state;

    private Ability dig;

    private Ability drag;

    private AIState State
    {
        get { return state; }
        set { state = value; }
    }

    protected override void Start()
    {
        dig = GetAbility(DigTag);
        drag = GetAbility(DragTag);
        drag.Unit = Unit;
        // Iterates over a copy because RemoveAbility changes the abilities list; only
        // Slave-priority abilities stay active after this loop.
        var sleepingAbilities = new System.Collections.Generic.List<Ability>(abilities);
        for (var i = 0; i < sleepingAbilities.Count; i++)
        {
            var ability = sleepingAbilities[i];
            if (ability.Desc.Priority != AbilityPriority.Slave)
            {
                RemoveAbility(ability);
            }
        }
        var bodyAnimation = Hands.GetComponentInChildren<DeathAnimation>();
        var buttAnimation = Butt.GetComponentInChildren<DeathAnimation>();
        // Delays the hands' death animation until the butt's has finished playing, e.g. a 2 s clip
        // at speed 0.5 gives a 4 s delay.
        bodyAnimation.Delay = buttAnimation.Clip.length/buttAnimation.Speed;
        if (Unit.IsPreSpawned)
        {
            State = AIState.Appearance;
        }
        particles1 = Particles1.GetComponent<ParticleSystem>();
        particles2 = Particles2.GetComponent<ParticleSystem>();
        base.Start();
    }

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Init:
                AddAbility(dig);
                particles1.Play();
                particles2.Play();
                State = AIState.Appearance;
                break;
            case AIState.Appearance:
                if (dig.Used || Unit.IsPreSpawned)
                {
                    RemoveAbility(dig);
                    AddAbility(drag);
                    // The butt is destroyed next, so the hands no longer wait for its animation.
                    Hands.GetComponentInChildren<DeathAnimation>().Delay = 0;
                    PoolService.Destroy(Butt);
                    particles1.Stop();
                    particles2.Stop();
                    Unit.Vertical = Vertical.Underground;
                    State = AIState.Phase;
                }
                break;
            case AIState.Phase:
                if (drag.Used)
                {
                    abilities.Remove(drag);
                    GameObject.AddComponent<FadeInOut>().Delay = 0;
                    Ground.AddComponent<FadeInOut>().Delay = 0;
                    // No case matches Used, so from the next tick on only base.Advance runs.
                    PausableSingleton<Stage>.Instance.RemoveUnit(Unit);

                    State = AIState.Used;
                }
                break;
        }
        base.Advance();
    }

    private enum AIState
    {
        Init,
        Appearance,
        Phase,
        Used,
    }
}

/*
 * One state of a machine: the states it may go to and the flags it carries. Awake reports null
 * transitions and sorts flags in place, so Flags returns them sorted. Start fills parent from the
 * parent object's FSMDesc when unset, and Reset always does. HasTransition and HasFlag scan their
 * arrays in order.
 */
using System;
using UnityEngine;

public class State : BehaviourExt
{
    [SerializeField]
    private FSMDesc parent;

    /// <summary>
    /// Get transition states.
    /// </summary>
    [SerializeField]
    private State[] transitions;

    [SerializeField]
    private string[] flags;

    public string[] Flags
    {
        get { return flags; }
    }

    public override void Awake()
    {
        base.Awake();

        for (var i = 0; i < transitions.Length; i++)
        {
            var transition = transitions[i];
            if (transition == null)
            {
                // A null entry is only reported and stays in the array.
                Log.Error("FSM", ErrorCode.FSMInvalidConfig, "Transition #" + i + " is null.", Name, this);
            }
        }
        Array.Sort(flags);
    }

    public void Start()
    {
        if (parent == null)
        {
            parent = transform.parent.GetComponent<FSMDesc>();
        }
    }

    public void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset.
        parent = transform.parent.GetComponent<FSMDesc>();
    }

    /// <summary>
    /// Check if this state has transition to other state.
    /// </summary>
    public bool HasTransition(State state)
    {
        for (var i = 0; i < transitions.Length; i++)
        {
            var transition = transitions[i];
            // Matches by object identity, not by name.
            if (transition == state)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Check if this state has flag.
    /// </summary>
    public bool HasFlag(string flagName)
    {
        for (var i = 0; i < flags.Length; i++)
        {
            var flag = flags[i];
            // Flag names match by exact, case-sensitive comparison.
            if (flag == flagName)
            {
                return true;
            }
        }
        return false;
    }
}

/*
 * Base class for level objectives. Check runs only while the objective is pending: it first
 * applies the fail-time limit, then the subclass's DoCheck. State moves once from Pending to a
 * resolved value and raises StateChanged on that single change.
 */
using System;
using UnityEngine;

public class Objective
{
    public ObjectiveDesc Desc;

    public float FailTime;

    public GameObject ReasonObject { get; protected set; }

    ObjectiveState state = ObjectiveState.Pending;

    public ObjectiveState State
    {
        get { return state; }
        protected set 
        {
            // Once resolved, the state is frozen, so a later DoCheck or DebugComplete cannot
            // overturn a failure.
            if(state != ObjectiveState.Pending)
            {
                return;
            }
            if (state != value)
            {
                state = value;
                if (StateChanged != null)
                {
                    StateChanged(this);
                }
            }
        }
    }

    /// <summary>
    /// Compares enum values by their order against the completion threshold set in the description.
    /// </summary>
    public bool Completed { get { return State >= Desc.CompleteState; } }

    public event Action<Objective> StateChanged;

    public void DebugComplete() { State = ObjectiveState.Success; }

    public void Check()
    {
        if (State == ObjectiveState.Pending)
        {
            // A FailTime of zero or less turns the time limit off. Once stage time passes the
            // limit the objective fails, and the DoCheck that follows can no longer change that.
            if (FailTime > 0 && Stage.Instance.Time > FailTime)
            {
                State = ObjectiveState.Failure;
            }
            DoCheck();
        }
    }

    virtual protected void DoCheck() { }
}

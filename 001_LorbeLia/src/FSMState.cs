using System;

/// <summary>
/// A state machine and one of its states, as set in a screen.
/// </summary>
[Serializable]
public class FSMState
{
    public FSM FSM;
    public State State;
}

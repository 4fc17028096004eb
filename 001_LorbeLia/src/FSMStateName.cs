using System;

/// <summary>
/// A state of one of the main GUI state machines, both given by name.
/// </summary>
[Serializable]
public class FSMStateName
{
    public string FSM;
    public string State;

    /// <summary>
    /// Does nothing without a main GUI state machine.
    /// </summary>
    public void Go()
    {
        if (Singleton<MainGUIFSM>.HasInstance())
        {
            Singleton<MainGUIFSM>.Instance.Go(FSM, State);
        }
    }
}

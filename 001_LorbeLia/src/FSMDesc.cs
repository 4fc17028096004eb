/// <summary>
/// Describes one machine: its states are the State components on this object's direct children,
/// found by child name. CanGo allows a move when the from state lists the to state among its
/// transitions, or always when allowAllTransitions is set. Failed lookups log an error and give
/// null or false.
/// </summary>
public class FSMDesc : BehaviourExt
{
    /// <summary>
    /// Initial state.
    /// </summary>
    public State initialState;

    /// <summary>
    /// If true, allow to go from any state to any state.
    /// </summary>
    public bool allowAllTransitions;

    public State[] States
    {
        get
        {
            int childCount = transform.childCount;
            // Built anew on each call; a child without a State leaves a null slot.
            State[] states = new State[childCount];
            for (int i = 0; i < transform.childCount; ++i)
            {
                states[i] = transform.GetChild(i).gameObject.GetComponent<State>();
            }
            return states;
        }
    }

    public override void Awake()
    {
        base.Awake();

        if (initialState == null)
        {
            Log.Error("FSM", ErrorCode.FSMInvalidConfig, string.Concat(this, " has no initialState."), Name, gameObject);
        }
    }

    /// <summary>
    /// Find a state named ‘stateName’.
    /// </summary>
    public State GetState(string stateName)
    {
        // Transform.Find matches a direct child name, or a path when the name contains '/'.
        var t = gameObject.transform.Find(stateName);
        if (t != null)
        {
            return t.gameObject.GetComponent<State>();
        }          
        Log.Error("FSM", ErrorCode.FSMInvalidConfig, string.Concat("Cannot find state '", stateName, "' in ", this, "."), Name, gameObject);
        return null;
    }


    public bool CanGo(string fromStateName, string toStateName)
    {
        // Skips all lookups, so unknown names pass here; FSM.Go then stops at GetState.
        if (allowAllTransitions)
        {
            return true;
        }

        // A missing name is logged twice: once in GetState and again below.
        var state = GetState(fromStateName);
        if (state != null)
        {
            var tostate = GetState(toStateName);
            if (tostate != null)
            {
                return state.HasTransition(tostate);
            }
            else
            {
                Log.Error("FSM", ErrorCode.FSMInvalidConfig, "State '" + toStateName + "' not found.", Name, gameObject);
            }
        }
        else
        {
            Log.Error("FSM", ErrorCode.FSMInvalidConfig, "State '" + fromStateName + "' not found.", Name, gameObject);
        }

        return false;
    }
}

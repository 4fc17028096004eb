/*
 * A state machine component whose states come from its FSMDesc, with child machines nested under
 * states. At Awake it starts in the initial state and maps each child object's State to the FSMs
 * found on that child's own children. Go checks the transition with the description, switches the
 * state, resets the child machines of the state it left, then raises StateChanged and FlagChanged
 * for each flag lost or gained. The flag and path queries look only into the child machines of the
 * current state. desc must be assigned before Awake runs.
 */
using System;
using System.Collections.Generic;
using System.Text;

public class FSM : BehaviourExt
{
    public FSMDesc desc;

    [NonSerialized]
    private State currentState;
    public event Action<State, State> StateChanged;
    public event Action<string, bool> FlagChanged;

    public Dictionary<State, FSM[]> stateChildren = new Dictionary<State, FSM[]>();

    public override void Awake()
    {
        base.Awake();

        // Needs desc; without it this line throws before anything else is set up.
        currentState = desc.initialState;

        // Find children
        int childCount = gameObject.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            var child = gameObject.transform.GetChild(i).gameObject;
            // Each child that has children of its own must carry a State, since that State becomes
            // the dictionary key.
            var childState = child.GetComponent<State>();

            int grandchildCount = child.transform.childCount;
            if (grandchildCount > 0)
            {
                FSM[] children = new FSM[grandchildCount];
                stateChildren[childState] = children;

                for (int j = 0; j < grandchildCount; ++j)
                {
                    var grandchild = child.transform.GetChild(j).gameObject;
                    // An entry stays null when the grandchild has no FSM component.
                    children[j] = grandchild.GetComponent<FSM>();
                }
            }
        }

        // Notify
        if (StateChanged != null)
        {
            // Only handlers added before this Awake hear the start state, with null as the
            // previous state.
            StateChanged(null, currentState);
        }
    }

    /// <summary>
    /// Get an array of current state's flags.
    /// </summary>
    public string[] CurrentFlags
    {
        // Returns the state's own array, which State.Awake keeps sorted.
        get { return currentState.Flags; }
    }

    /// <summary>
    /// Own flags first, then the current flags of each direct child machine, only one level deep,
    /// with duplicates kept.
    /// </summary>
    public List<string> FlagsInChildren
    {
        get
        {
            List<string> flags = new List<string>();

            for (int i = 0; i < currentState.Flags.Length; ++i)
            {
                var flag = currentState.Flags[i];
                flags.Add(flag);
            }

            if (stateChildren.ContainsKey(currentState))
            {
                for (int i = 0; i < stateChildren[currentState].Length; ++i)
                {
                    flags.AddRange(stateChildren[currentState][i].CurrentFlags);
                }
            }
            return flags;
        }
    }

    public string CurrentStateName
    {
        // Gives null, not an empty string, when there is no state or it has no name.
        get { return currentState != null && !string.IsNullOrEmpty(currentState.Name) ? currentState.Name : null; }
    }

    public State CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// Builds "Name=State" followed by each child machine's path after a space, recursively, such
    /// as "Main=Play Grid=On".
    /// </summary>
    public string CurrentStatePath
    {
        get 
        { 
            StringBuilder builder = new StringBuilder();

            builder.Append(Name).Append("=").Append(CurrentStateName);

            if (stateChildren.ContainsKey(currentState))
            {
                for (int i = 0; i < stateChildren[currentState].Length; ++i)
                {
                    builder.Append(" ").Append(stateChildren[currentState][i].CurrentStatePath);
                }      
            }

            return builder.ToString();
        }
    }



    public string CurrentStateFlagPath 
    { 
        get 
        { 
            
            
            StringBuilder builder = new StringBuilder();


            for (int i = 0; i < Singleton<MainGUIFSM>.Instance.MainFSM.CurrentFlags.Length; ++i)
            {
                 var flag = Singleton<MainGUIFSM>.Instance.MainFSM.CurrentFlags[i];
                 builder.Append(flag).Append(" ");
            }
         


            return builder.ToString();
        }
    }


    /// <summary>
    /// Go to the state.
    /// To become another state, <em>current state</em> must have 
    /// a transition permission to <em>other state</em> or the 
    /// FSM allow all transitions.
    /// 
    /// (from the FSM.desc):
    /// <em>other state</em> can be found with <em>stateName</em>.
    /// 
    /// </summary>
    public bool Go(string newStateName)
    {
        // Asking for the current state is a no-op that raises no events.
        if (CurrentStateName == newStateName) return false;

        // The check goes by names, which the description resolves to its child objects.
        if (!desc.CanGo(CurrentStateName, newStateName))
        {
            Log.Error("FSM", ErrorCode.FSMCantTransit, "Cannot go from " + CurrentStateName + " to " + newStateName + ".", CurrentStateName, gameObject);
            return false;
        }

        State previousState = currentState;
        // GetState logs the missing name itself.
        State newState = desc.GetState(newStateName);

        if (newState == null)
        {
            Log.ErrorNullRef("FSM", "newState", this);
            return false;
        }

        currentState = newState;

        // Reset children fsm
        if (stateChildren.ContainsKey(previousState))
        {
            for (int i = 0; i < stateChildren[previousState].Length; ++i)
            {
                FSM child = stateChildren[previousState][i];
                child.Reset();
            }
        }

        // Notify
        if ((StateChanged != null) && (previousState != currentState))
        {
            StateChanged(previousState, currentState);
        }

        // Removed flags are reported before added ones, and flags in both states raise nothing;
        // going from {A,B} to {B,C} raises A false, then C true.
        for (int i = 0; i < previousState.Flags.Length; i++)
        {
            string flag = previousState.Flags[i];
            if (!currentState.HasFlag(flag) && (FlagChanged != null))
            {
                FlagChanged(flag, false);
            }
        }

        for (int i = 0; i < currentState.Flags.Length; i++)
        {
            string flag = currentState.Flags[i];
            if (!previousState.HasFlag(flag) && (FlagChanged != null))
            {
                FlagChanged(flag, true);
            }
        }

        return true;
    }


    /// <summary>
    /// Called by the parent machine on leaving a state; if this machine already sits in its initial
    /// state, Go returns early and nothing fires.
    /// </summary>
    private void Reset()
    {
        if (desc == null)
        {
            Log.Error("FSM", ErrorCode.FSMInvalidConfig, "FSMDesc missing.", "FSMDesc", gameObject);
            return;
        }
        if (desc.initialState == null)
        {
            Log.Error("FSM", ErrorCode.FSMInvalidConfig, "initialState missing.", desc.Name, gameObject);
            return;
        }
        Go(desc.initialState);
    }


    /// <summary>
    /// Check if this state has flag.
    /// </summary>
    public bool HasFlag(string flagName)
    {
        return currentState.HasFlag(flagName);
    }

    /// <summary>
    /// Unlike FlagsInChildren, this searches every level of nested machines depth-first and stops
    /// at the first match.
    /// </summary>
    public bool HasFlagInChildren(string flagName)
    {
        if (currentState.HasFlag(flagName))
        {
            return true;
        }

        if (stateChildren.ContainsKey(currentState))
        {
            for (int i = 0; i < stateChildren[currentState].Length; ++i)
            {
                if (stateChildren[currentState][i].HasFlagInChildren(flagName))
                {
                    return true;
                }
            }
        }
        return false;
    }


    public void Go(State state)
    {
        if (state == null)
        {
            Log.ErrorNullRef("FSM", "state", this);
            return;
        }
        // Resolves by name, so the state is looked up again in this machine's own description.
        Go(state.Name);
    }
}

/*
 * On click, switches the named FSM between OnState and OffState. The FSM is found by name through
 * MainGUIFSM and cached; any other current state only logs a warning.
 */
using UnityEngine;

public class ToggleStateNameOnClick : MonoBehaviour
{
	#pragma warning disable 0649
	
	[SerializeField] private string stateMachine;
	[SerializeField] private string onState;
	[SerializeField] private string offState;

	private FSM cachedFSM;

	public string FiniteStateMachine { get { return stateMachine; } set { stateMachine = value; } }
	public string OnState { get { return onState; } set { onState = value; } }
	public string OffState { get { return offState; } set { offState = value; } }
	
	public FSM FSM
	{
		get
		{
			// A failed lookup is not cached, so each access retries until the FSM is found.
			if (cachedFSM == null)
			{
				cachedFSM = MainGUIFSM.Instance.FindFSM(stateMachine);
			}

			return cachedFSM;
		}
	}
	
	public void OnClick()
	{
		if (FSM == null)
		{
			Log.ErrorNullRef("FSM", "Could not find FSM named " + FiniteStateMachine, this);
			return;
		}
		
		// OffState is checked first, so if both names are equal the machine goes to that same
		// state.
		if (FSM.CurrentState.Name == OffState)
		{
			FSM.Go(OnState);
		}
		else if (FSM.CurrentState.Name == OnState)
		{
			FSM.Go(OffState);
		}
		else
		{
			Log.Warn("GUI", string.Format("FSM: Cannot toggle state. Expected to be in {0} or {1} but was in {2}.", OnState, OffState, FSM.CurrentState), FSM.CurrentState);
		}
		
	}
}

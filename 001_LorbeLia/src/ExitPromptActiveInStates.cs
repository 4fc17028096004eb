/*
 * Shows the panel in the states listed by the base class and toggles it with Escape. Escape opens
 * the prompt from the main menu and closes it when it is already open, but does nothing while
 * settings or the shop is on.
 */
using UnityEngine;
using System;

public class ExitPromptActiveInStates : ActiveInStates
{
	public FSMDesc FSMDesc;

	public void Start()
	{
		FSM.StateChanged += OnStateChanged;
		// Applies the current state once at start, because the event fires only on later changes.
		OnStateChanged(null, FSM.CurrentState);
	}
	
	private void OnStateChanged(State fromState, State toState)
	{
		if (Panel != null)
		{
			ActiveInStates.SetActive(Panel, states.Contains(toState));
		}
	}

	public void Update ()	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
		    if (Singleton<MainGUIFSM>.Instance.SettingsFSM.CurrentStateName == "On" || Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentStateName == "On")
		    {

		    }
		    else
		    {
                if (Panel != null && Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Menu" && FSM.CurrentState.Name == "Off")
                {
                    // Sets the panel from whether the On state is listed, then switches the FSM to
                    // On.
                    var state = FSMDesc.GetState("On");
                    ActiveInStates.SetActive(Panel, states.Contains(state));
                    FSM.Go("On");
                }
		        else if (Panel != null && FSM.CurrentState.Name == "On")
		        {
		            // Closing only sets the panel from the description's initial state; the FSM
		            // stays in On.
		            ActiveInStates.SetActive(Panel, (bool) FSMDesc.initialState);
		        }
		    }

				
		}
	}

}

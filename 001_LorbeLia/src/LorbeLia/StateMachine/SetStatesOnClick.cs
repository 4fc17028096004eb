/*
 * On click, walks the machine-state pairs in list order and switches each machine to its state,
 * skipping any pair missing either part.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorbeLia.StateMachine
{
	public class SetStatesOnClick : MonoBehaviour
	{
		public List<FSMState> States;

		public void OnClick()
		{
			foreach (FSMState current in this.States)
			{
				SetStatesOnClick.Go(current);
			}
		}

		private static void Go(FSMState fsmState)
		{
			if (fsmState.FSM != null && fsmState.State != null)
			{
				fsmState.FSM.Go(fsmState.State);
			}
		}
	}
}

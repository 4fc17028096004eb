/*
 * Stores a state machine name and a state name, set in the Inspector or through its properties. On
 * click, it asks the main GUI singleton, if one exists, to switch that machine to that state.
 */
using UnityEngine;

namespace LorbeLia.StateMachine
{
	public class SetStateNameOnClick : MonoBehaviour
	{
		[SerializeField]
		private string FSM;

		[SerializeField]
		private string state;

		public string FiniteStateMachine
		{
			get
			{
				return this.FSM;
			}
			set
			{
				this.FSM = value;
			}
		}

		public string State
		{
			get
			{
				return this.state;
			}
			set
			{
				this.state = value;
			}
		}

		public void OnClick()
		{
			if (Singleton<MainGUIFSM>.HasInstance())
			{
				Singleton<MainGUIFSM>.Instance.Go(this.FiniteStateMachine, this.State);
			}
		}
	}
}

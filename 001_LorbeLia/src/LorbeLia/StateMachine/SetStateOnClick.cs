/*
 * On click, switches the referenced state machine to the referenced state, skipping the call when
 * either reference is unset.
 */
using UnityEngine;

namespace LorbeLia.StateMachine
{
	public class SetStateOnClick : MonoBehaviour
	{
		public global::FSM FSM;

		public global::State state;

		private void OnClick()
		{
			if (this.FSM == null)
			{
				return;
			}
			if (this.state == null)
			{
				return;
			}
			this.FSM.Go(this.state);
		}
	}
}

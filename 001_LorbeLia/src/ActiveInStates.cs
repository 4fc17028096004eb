using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows its panel while its state machine is in one of its states and hides it in the others.
/// </summary>
public class ActiveInStates : MonoBehaviour, IStateMachinePanelContainer
{
	public FSM FSM;
	public List<State> states = new List<State>();

	[SerializeField]
	private GameObject panel;

	public GameObject Panel
	{
		get { return panel; }
		set { panel = value; }
	}

	public void Start()
	{
		Follow();
	}

	public void OnDestroy()
	{
		if (FSM != null)
		{
			FSM.StateChanged -= OnStateChanged;
		}
	}

	/// <summary>
	/// A loaded screen becomes the panel unless one is set, and is shown or hidden for the current
	/// state at once.
	/// </summary>
	public void UpdatePanel(GameObject go)
	{
		if (panel == null)
		{
			panel = go;
		}

		Follow();
	}

	private void Follow()
	{
		if (FSM == null)
		{
			return;
		}

		// Listening again is harmless: the handler is removed first, so it is never added twice.
		FSM.StateChanged -= OnStateChanged;
		FSM.StateChanged += OnStateChanged;
		OnStateChanged(null, FSM.CurrentState);
	}

	private void OnStateChanged(State fromState, State toState)
	{
		if (panel != null)
		{
			SetActive(panel, states.Contains(toState));
		}
	}

	/// <summary>
	/// Switches the object only when its own active flag differs.
	/// </summary>
	public static void SetActive(GameObject go, bool active)
	{
		if (go != null && go.activeSelf != active)
		{
			NGUITools.SetActive(go, active);
		}
	}
}

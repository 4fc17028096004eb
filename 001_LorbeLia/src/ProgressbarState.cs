/*
 * Base class for one bar type's display. Start finds the main GUI's state machine for this type
 * and listens for its state changes. Entering a state named On activates the contents, and any
 * other state deactivates them. SetActive toggles every content object, refreshes the layout only
 * when turning on, and raises ActiveChanged for the owner.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public abstract class ProgressbarState
{
	[SerializeField]
	private ProgressBarType type;

	[SerializeField]
	private List<GameObject> contents;

	public ProgressBarType Type
	{
		get
		{
			return this.type;
		}
	}

	public bool IsContentActive
	{
		get
		{
			// True when at least one content object is active in the hierarchy, which also
			// requires its parents to be active.
			return this.Contents.FindAny((GameObject content) => content.activeInHierarchy);
		}
	}

	public List<GameObject> Contents
	{
		get
		{
			return this.contents;
		}
		set
		{
			this.contents = value;
		}
	}

	public event Action<bool> ActiveChanged;

	public bool IsActive { get; set; }

	public virtual void Start()
	{
		if (Singleton<MainGUIFSM>.HasInstance())
		{
			ProgressbarFSM progressbarFSM = Singleton<MainGUIFSM>.Instance.FindProgressbarFSM(this.type);
			progressbarFSM.FSM.StateChanged -= this.ProgressbarFSMOnStateChanged;
			progressbarFSM.FSM.StateChanged += this.ProgressbarFSMOnStateChanged;
		}
	}

	private void ProgressbarFSMOnStateChanged(State fromState, State toState)
	{
		// A null target state counts as off.
		bool isOn = toState != null && toState.Name == "On";
		this.SetActive(isOn);
	}

	public void SetActive(bool isActive)
	{
		this.IsActive = isActive;
		for (int i = 0; i < this.Contents.Count; i++)
		{
			NGUITools.SetActive(this.Contents[i], this.IsActive);
		}
		// The layout is refreshed only when turning on, so each state shows current values as soon
		// as it appears.
		if (this.IsActive)
		{
			this.UpdateLayout();
		}
		if (this.ActiveChanged != null)
		{
			this.ActiveChanged(this.IsActive);
		}
	}

	public abstract void PausableUpdate();

	protected abstract void UpdateLayout();
}

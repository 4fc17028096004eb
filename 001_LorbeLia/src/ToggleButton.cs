/*
 * Widget that shows one of two child objects depending on its state. ToggleOn and ToggleOff set
 * the visuals and the state, then notify Receiver by SendMessage and run the OnToggle delegates,
 * with Current pointing at this button only while they run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToggleButton : UIWidget
{
	#pragma warning disable 0649
	
	[SerializeField] private GameObject toggleOn;
	[SerializeField] private GameObject toggleOff;
	[SerializeField] private bool isToggled;
	[SerializeField] private bool canToggleOffSelf;
	public GameObject Receiver;
	public string SpecifiedMethod;
	public List<EventDelegate> OnToggle = new List<EventDelegate>();

	/// <summary>
	/// Setting IsToggled directly changes neither the visuals nor notifies anyone.
	/// </summary>
	public bool IsToggled { get { return isToggled; } set { isToggled = value; } }
	
	public static ToggleButton Current { get; private set; }

	/// <summary>
	/// Expects children named Selected and Deselected; if either is missing, reading .gameObject
	/// throws.
	/// </summary>
	public void Reset()
	{
		toggleOn = transform.FindChild("Selected").gameObject;
		toggleOff = transform.FindChild("Deselected").gameObject;
	}
	
	public void OnClick()
	{
		ToggleClick(!IsToggled);
	}

	public void ToggleClick(bool toggle)
	{
		if (toggle)
		{
			ToggleOn();
		}
		else
		{
			// When canToggleOffSelf is true, clicking an on button leaves it on, so something else
			// must call ToggleOff.
			if (!canToggleOffSelf)
			{
				ToggleOff();
			}
		}
	}

	private void ExecuteEvent()
	{
		Current = this;
		
		if (Receiver != null && !string.IsNullOrEmpty(SpecifiedMethod))
		{
			Receiver.SendMessage(SpecifiedMethod, this);
		}
		
		EventDelegate.Execute(OnToggle);

		Current = null;
	}
	
	public void ToggleOn()
	{
		ToggleOnOff(true, false);
		isToggled = true;
		ExecuteEvent();
	}

	private void ToggleOnOff(bool on, bool off)
	{
		if (toggleOn != null)
		{
			NGUITools.SetActive(toggleOn, on);
		}
		
		if (toggleOff != null)
		{
			NGUITools.SetActive(toggleOff, off);
		}
	}
	
	public void ToggleOff()
	{
		ToggleOnOff(false, true);
		isToggled = false;
		ExecuteEvent();
	}
}

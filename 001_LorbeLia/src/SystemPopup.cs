/*
 * Singleton popup. Show enters onState, sets the title and message, rebuilds the grid with one
 * button per label and plays a bounce-in scale tween from zero; Close snaps the scale back to zero
 * and enters offState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SystemPopup : Singleton<SystemPopup>
{
	#pragma warning disable 0649
	
	[SerializeField] private FSMStateName onState;
	[SerializeField] private FSMStateName offState;
	[SerializeField] private GameObject contentToScale;
	[SerializeField] private GameObject buttonPrefab;
	[SerializeField] private StretchGridLayout buttonGrid;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel messageLabel;
	[SerializeField] private float scaleDuration = 0.4f;

	public static event Action<string> ButtonClicked;
	
	public List<UIButton> Show(string title, string message, Action<string> callback, string[] buttonLabels)
	{
		Log.Info("Popup", "Show", null);
		// This is an assignment, not +=, so only the callback from the latest Show receives
		// clicks.
		ButtonClicked = callback;

		onState.Go();
		
		titleLabel.text = title;
		messageLabel.text = message;

		var buttons = new List<UIButton>();
		
		buttonGrid.DestroyItems();
		for (var i = 0; i < buttonLabels.Length; i++) 
		{
			var label = buttonLabels[i];

			var instance = buttonGrid.CreateItem(buttonPrefab);
			
			var button = instance.GetComponent<UIButton>();
			
			// An instance without a UIButton is still shown and labelled, but it is not clickable
			// and is left out of the returned list.
			if (button != null)
			{
				buttons.Add(button);
				EventDelegate.Add(button.onClick, OnButtonClicked);
			}

			var instanceLabel = instance.GetComponentInChildren<UILabel>();

			if (instanceLabel != null)
			{
				instanceLabel.text = label;
			}
		}
		buttonGrid.Reposition();

		var popup = TweenScale.Begin(contentToScale, scaleDuration, Vector3.one);
		popup.from = Vector3.zero;
		popup.method = UITweener.Method.BounceIn;

		return buttons;
	}

	private void OnButtonClicked()
	{
		Log.Info("Popup", "OnButtonClicked", null);
		if (ButtonClicked != null)
		{
			// The callback receives the clicked button's label text rather than an index, so
			// buttons with the same label cannot be told apart.
			ButtonClicked.Invoke(UIButton.current.GetComponentInChildren<UILabel>().text);
		}
	}
	
	public void Close()
	{
		contentToScale.transform.localScale = Vector3.zero;
		offState.Go();
	}
}

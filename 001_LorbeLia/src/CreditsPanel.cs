/*
 * Scrolls the credits list upward each time the panel is enabled. OnEnable places the list 20
 * pixels below the screen's bottom edge. It then tweens the list over duration seconds until its
 * full height has passed the top, and OnDisable stops that tween.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsPanel : Singleton<CreditsPanel>
{
	[SerializeField] private Transform list;
	[SerializeField] private Transform listStartPosition;
	[SerializeField] private float duration = 30;
	[SerializeField] private List<GameObject> devTeam;

	private bool isEnabled;
	private TweenPosition tween;

	// Properties
	public Transform List
	{
		get { return list; }
		set { this.list = value; }
	}

	public void OnEnable()
	{
		isEnabled = true;
		List.localPosition = new Vector3(0.0f, -Screen.height / 2.0f - 20.0f, 0.0f);
		var bounds = NGUIMath.CalculateRelativeWidgetBounds(List);
		this.tween = TweenPosition.Begin(
			List.gameObject,
			duration,
			new Vector3(
				List.localPosition.x,
				bounds.size.y + Screen.height / 2.0f,
				List.localPosition.z));
	}

	public void OnDisable()
	{
		// The flag keeps OnDisable from touching a tween when OnEnable has not run since the last
		// disable.
		if (isEnabled && this.tween != null)
		{
			tween.enabled = false;
			isEnabled = false;
		}
	}
}

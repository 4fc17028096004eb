// Stand-in for the UI library: a bar with a value from 0 to 1; a change runs onChange while current is set.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
	public delegate void OnDragFinished();

	/// <summary>The bar whose onChange list is running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public OnDragFinished onDragFinished;

	/// <summary>The widget that shows the filled part; a filled sprite follows the value.</summary>
	public UIWidget foregroundWidget;

	[SerializeField] private float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			var sprite = foregroundWidget as UISprite;
			if (sprite != null) sprite.fillAmount = value;
			EventDelegate.Execute(onChange, ref current, this);
		}
	}
}

using UnityEngine;

/// <summary>
/// Tweens the text colour of the label on this object from 'from' to 'to'.
/// </summary>
public class TweenLabelColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private UILabel label;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
		}

		if (label != null)
		{
			label.color = Color.Lerp(from, to, factor);
		}
	}
}

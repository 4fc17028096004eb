using UnityEngine;

/// <summary>
/// Tweens the object's position in its parent's space from 'from' to 'to'.
/// </summary>
public class TweenLocalPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

using UnityEngine;

/// <summary>
/// Tweens the object's world position from 'from' to 'to', so the path does not depend on the
/// parent it sits under.
/// </summary>
public class TweenGlobalPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.position = from + (to - from) * factor;
	}
}

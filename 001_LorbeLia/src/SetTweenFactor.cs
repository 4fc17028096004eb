/*
 * On start, sets a tween's factor to a configured value. If no tween is assigned, it falls back to
 * a TweenPosition on the same object.
 */
using UnityEngine;

public class SetTweenFactor : MonoBehaviour
{
	[SerializeField]
	private UITweener tween;

	[SerializeField]
	private float factor = 1f;

	public void Reset()
	{
		tween = GetComponent<TweenPosition>();

		factor = 1.0f;
	}

	public void Start()
	{
		if (tween == null)
		{
			tween = GetComponent<TweenPosition>();
		}

		tween.tweenFactor = factor;
	}
}

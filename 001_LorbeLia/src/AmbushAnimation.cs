/*
 * Waits, then plays the Idle clip for five seconds before going back to EyesOff; the object starts
 * on EyesOff.
 */
using UnityEngine;
using System.Collections;

public class AmbushAnimation : PausableCoroutineBehaviour
{
	public const float Duration = 5f;
	public AnimationClip Idle;
	public AnimationClip EyesOff;
	
	private PausableAnimation animation;

    private void Start()
    {
        animation = GetComponentInChildren<PausableAnimation>();
        animation.Play(EyesOff);
	}
	
	private void StartAmbushAnimation(float delay)
	{
		StartPausableCoroutine(DoAmbushAnimation(delay));
	}
	
	private IEnumerator DoAmbushAnimation(float delay)
	{
		// The given delay marks when Idle ends, not when it starts. For example, delay 8 waits 3
		// seconds and then plays Idle for 5; a delay of 5 or less starts Idle at once.
		delay -= Duration;
		if (delay > float.Epsilon)
		{
			yield return WaitForSeconds(delay);
		}
		
		if (animation != null)
		{
			animation.Play(Idle);
			yield return WaitForSeconds(Duration);
			animation.Play(EyesOff);
		}
	}
}

/*
 * On an OnSpring message, plays the activate clip and then the arm clip, waiting each clip's
 * length. The running flag makes further OnSpring messages do nothing until both clips have
 * finished.
 */
using UnityEngine;
using System.Collections;

public class SpringAnimation : PausableCoroutineBehaviour
{
	public Animation SpringObject;
	public AnimationClip ActivateClip;
	public AnimationClip ArmClip;
	
	private bool running;
	private Animation springAnimation;
	
	public override void Awake()
	{
		base.Awake();
		springAnimation = SpringObject.GetComponent<Animation>();;
	}
	
	void OnSpring()
	{
		if (!this.running)
			StartCoroutine(OnStartPlaySpring());
	}
	
	IEnumerator OnStartPlaySpring()
	{
		this.running = true;

		// first clip - arm
		SetClip(ActivateClip);
		yield return new WaitForSeconds(ActivateClip.length);

		// second clip - wait
		SetClip(ArmClip);
		yield return new WaitForSeconds(ArmClip.length);
		
		this.running = false;
	}

	public void SetClip(AnimationClip clip)
	{
		// The clip is put on layer 0 so that CrossFade fades out the other layer-0 animations.
		springAnimation[clip.name].layer = 0;
		springAnimation.CrossFade(clip.name);		
	}	
}

/*
 * Plays a walk or alternate walk clip with a playback speed tied to the unit's speed and this
 * object's scale. It feeds the step progress to FootStep, resetting FootStep when the cycle wraps.
 */
using UnityEngine;

public class MoveVisual : Visual
{
	public FootStep FootStep;
	
	public AnimationClip Clip;

	public float AnimatedSpeed;
	
	public AnimationClip AltClip;

	public float AltAnimatedSpeed;
	
	PausableAnimation animation;

	float previousNormalizedTime = -1;

	public float scale;

	public override void Awake()
	{
		base.Awake();

		animation = GetComponent<PausableAnimation>();
		scale = Transform.localScale.x;
	}

	public void Start()
	{
		var action = animation.FindAction(Clip);
		action.State.normalizedTime = Random.value;
	}

	public override void DoAction(Ability ability)
	{
		var clip = Clip;
		var animatedSpeed = AnimatedSpeed;

		if (ability.Args.Index > 0 && AltClip)
		{
			clip = AltClip;
			animatedSpeed = AltAnimatedSpeed;
		}

		var action = animation.Step(clip);
		// E.g. Unit.Speed 2, AnimatedSpeed 1 and scale 0.5 give speed 4.
		action.Speed = ability.Unit.Speed / (animatedSpeed * scale);

		// previousNormalizedTime starts at -1, so the first call never resets.
		if (previousNormalizedTime > animation.StepNormalizedTime)
		{
			FootStep.Reset();
		}

		FootStep.Play(animation.StepNormalizedTime);
		previousNormalizedTime = animation.StepNormalizedTime;
	}
}

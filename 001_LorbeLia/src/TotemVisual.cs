/*
 * Drives a single caster clip through the phases. DoCast starts the clip with a speed derived from
 * ActionFrame, ChargeUp and Duration, and plays the cast effect and sound. DoAction plays the
 * action effect and a mirrored impact prefab, and DoFinish retimes the rest of the clip to
 * FinishTime. The Action returned at cast is kept in action so that finish and interrupt can act
 * on it. DoCooldown can keep the tired state until the ability is ready.
 */
using UnityEngine;
using System.Collections;

public class TotemVisual : Visual
{
	public int ActionFrame;

	public AnimationClip Clip;

	public bool TiredOnCooldown;

	public Effect CastEffect;
	public PlayEffectMode CastEffectMode;
	public Effect ActionEffect;
	public PlayEffectMode ActionEffectMode;

	[Audio] public string audioItemName;	
    
	/// <summary>
	/// Offset of the impact effect of the totem.
	/// </summary>
	public float ImpactOffset;

	/// <summary>
	/// Prefab of the impact effect of the totem
	/// </summary>
	public GameObject ImpactEffectPrefab;

	/// <summary>
	/// Duration of the impact effect of the totem
	/// </summary>
	public float ImpactEffectDuration;

	PausableAnimation.Action action;

	PausableAnimation animation;

	public override void Awake()
	{
		base.Awake();

		animation = GetComponent<PausableAnimation>();
	}

	public override void DoCast(Ability ability)
	{
		if (CastEffect.Prefab)
		{
			Play(CastEffect, CastEffectMode, ability.Args);
		}

		action = animation.Play(Clip);
		action.Speed = 1f * ActionFrame / 30f / (ability.Desc.ChargeUp + ability.Desc.Duration);
		
		if(!string.IsNullOrEmpty(audioItemName)){
        	Singleton<Sound>.Instance.Play(audioItemName);
		}
	}

	public override void DoAction(Ability ability)
	{
		base.DoAction(ability);

		if (ActionEffect.Prefab)
		{
			Play(ActionEffect, ActionEffectMode, ability.Args);
		}

		if (ImpactEffectPrefab)
		{
			var facing = ability.Unit.GetAbilityFacing(ability.Desc.Direction);
			var impact = PoolService.Instantiate(ImpactEffectPrefab) as GameObject;
			// The offset is mirrored by facing: ImpactOffset 1.5 places the impact 1.5 to the
			// right of the parent when facing Right and 1.5 to the left otherwise.
			impact.transform.position = Transform.parent.position + new Vector3(ImpactOffset, 0) * (facing == Facing.Right ? 1 : -1);
			
			// With a duration of 0 or less the impact is not released here.
			if (ImpactEffectDuration > 0)
			{
				PoolService.Destroy(impact, ImpactEffectDuration);
			}
		}
	}

	public override void DoFinish(Ability ability)
	{
		if (action != null)
		{
			// Plays the rest of the clip in FinishTime, e.g. length 2, time 1.4 and FinishTime 0.3
			// give speed 2.
			action.Speed = (action.State.length - action.State.time) / ability.Desc.FinishTime;
		}
	}

	public override void DoInterrupt(Ability ability)
	{
		if (animation.IsPlaying(action.State.clip))
		{
			animation.Stop();
		}
	}

	public override void DoCooldown(Ability ability)
	{
		if (TiredOnCooldown)
		{
			StartPausableCoroutine(PlayCooldown(ability));
		}
	}

	IEnumerator PlayCooldown(Ability ability)
	{
		animation.Tired = true;

		while (!ability.IsReady)
		{
			yield return null;
		}

		animation.Tired = false;
	}
}

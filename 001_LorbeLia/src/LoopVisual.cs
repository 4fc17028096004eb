/*
 * Plays an optional start clip, a looping clip and an optional end clip across an ability's cast,
 * action and finish phases, with matching start, loop and end effects. Without a Start clip the
 * loop begins at cast; with one it begins at action. While the loop runs, PlaySound replays the
 * audio item each time the loop wraps. isStopped is the flag that DoFinish and DoInterrupt set to
 * end that coroutine.
 */
using UnityEngine;
using System.Collections;

public class LoopVisual : Visual
{
	public AnimationClip Loop;
	public AnimationClip Start;
	public AnimationClip End;

	public Renderer HideOnAction;

	public Effect StartEffect;
	public PlayEffectMode StartEffectMode;
	public Effect LoopEffect;
	public Effect EndEffect;

	public bool StopLoopEffect;
	
	/// <summary>
	/// Set to non-zero if the loop animation uses randomized animation speed.
	/// Range for the speed is [(1 - n) - (1 + n)].
	/// </summary>
	public float LoopSpeedRandomness;

	[Audio] public string audioItemName;
	
	PausableAnimation animation;

	bool isStopped;
	float previousNormalizedTime = 1f;

	public override void Awake()
	{
		base.Awake();

		animation = GetComponent<PausableAnimation>();
	}

	public override void DoCast(Ability ability)
	{
		if (StartEffect.Prefab)
		{
			Play(StartEffect, StartEffectMode, ability.Args);
		}

		if (Start)
		{
			var action = animation.Play(Start);
			// Fits all but the last 0.1 of the clip into charge-up, e.g. a 1.1 s clip with
			// ChargeUp 0.5 plays at speed 2.
			action.Speed = (action.State.length - 0.1f) / ability.Desc.ChargeUp;
		}
		else
		{
			animation.Play(Loop, 1f + Random.Range(-LoopSpeedRandomness, LoopSpeedRandomness));
			StartPausableCoroutine(PlaySound());
		}
	}

	IEnumerator PlaySound(){
		isStopped = false;
		// Ends once isStopped is set or the normalized time goes negative; a drop in normalized
		// time marks a wrap, and because previousNormalizedTime starts at 1 the first frame below
		// 1 on the first run also plays the sound.
		while(!isStopped && animation.CurrentNormalizedTime >= 0){
			var normalizedTime = animation.CurrentNormalizedTime;
			if(previousNormalizedTime > normalizedTime && !string.IsNullOrEmpty(audioItemName)){
				Singleton<Sound>.Instance.Play(audioItemName);
			}
			
			previousNormalizedTime = normalizedTime;
			yield return null;
		}
	}

	public override void DoAction(Ability ability)
	{
		if (HideOnAction)
		{
			HideOnAction.enabled = false;
		}

		var effect = LoopEffect.Prefab ? LoopEffect.Play() : null;
		if (effect)
		{
			effect.SendMessage("SetAbility", ability);
		}

		if (Start && Loop)
		{
			animation.Play(Loop, 1f + Random.Range(-LoopSpeedRandomness, LoopSpeedRandomness));
			StartPausableCoroutine(PlaySound());
		}
	}

	public override void DoFinish(Ability ability)
	{
		if (HideOnAction)
		{
			HideOnAction.enabled = true;
		}

		StartEffect.Stop();

		if (StopLoopEffect)
		{
			LoopEffect.Stop();
		}

		if (EndEffect.Prefab)
		{
			EndEffect.Play();
		}

		if (End)
		{
			var action = animation.Play(End);
			action.Speed = End.length / ability.Desc.FinishTime;
		}
		else
		{
			if (animation.IsPlaying(Loop))
			{
				animation.Stop();
				isStopped = true;
			}
		}
	}

	public override void DoInterrupt(Ability ability)
	{
		StartEffect.Stop();
		LoopEffect.Stop();
		EndEffect.Stop();

		if (animation.IsPlaying(Loop))
		{
			animation.Stop();
			isStopped = true;
		}
	}

	void OnDestroy()
	{
		StartEffect.Stop();
		LoopEffect.Stop();
		EndEffect.Stop();
	}
}

/*
 * Drives a legacy Animation component by hand instead of letting Unity play it. Awake wraps each
 * AnimationState in an Action, sets its speed to zero and makes non-ClampForever states loop. Each
 * pausable update first blends weights, then advances each state's time itself. Play makes one
 * action current, and Step marks another for a single frame of fade-in. Any weight not taken by
 * other actions goes to Idle and TiredIdle, split by tiredFade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PausableAnimation : PausableBehaviour
{
	public class Action
	{
		public AnimationState State;
		public float StateLength;
		public float Speed;
		public Ability Ability;
		public bool Forever;

		private float stateWeight, stateLength;
		
		public float StateWeight
		{
			get { return this.stateWeight; }
			set
			{
				this.stateWeight = value;
				if (this.State != null)
					this.State.weight = value;
			}
		}
	}

	public AnimationClip Idle;
	public AnimationClip TiredIdle;
	
	private int tiredCount;

	public bool FreezeIdle;
	public int FreezeIdleFrame;
	public bool DisableIdleRandom;
	public float FadeLength;

	public bool Tired
	{
		// Tired acts as a counter: each set to true adds one, each set to false removes one but
		// never goes below zero, so it stays true until every true has a matching false.
		get { return this.tiredCount > 0; }
		set
		{
			if (value)
				tiredCount += 1;
			else
				tiredCount = Mathf.Max(0, tiredCount - 1);
		}
	}
	
	private List<Action> actions;
	private Action current;
	private Action step;
	private float tiredFade;

	private float fadeLength
	{
		get
		{
			// When FadeLength is zero or negative, fades use 0.1 seconds.
			return FadeLength > 0 ? FadeLength : 0.1f;
		}
	}

	public float CurrentNormalizedTime
	{
		// Mathf.Repeat wraps normalizedTime into the range 0 to 1; -1 means no action is current.
		get { return current != null ? Mathf.Repeat(current.State.normalizedTime, 1f) : -1f; }
	}

	public float StepNormalizedTime
	{
		get { return step != null ? Mathf.Repeat(step.State.normalizedTime, 1f) : -1f; }
	}

	public override void Awake()
	{
		base.Awake();

		var animation = GetComponent<Animation>();
		animation.Stop();

		this.actions = new List<Action>();
		foreach (AnimationState state in animation)
		{
			var action = new Action();
			action.State = state;
			action.StateLength = state.length;
			action.StateWeight = state.weight;
			// Unity's own playback speed stays zero; time is moved in AdvanceAnimations so it
			// respects pausing.
			action.State.speed = 0;
			if (action.State.wrapMode != WrapMode.ClampForever)
				action.State.wrapMode = WrapMode.Loop;
			this.actions.Add(action);

			if (action.State.clip == this.Idle
				|| action.State.clip == this.TiredIdle)
			{
				if (FreezeIdle)
				{
					// For example, FreezeIdleFrame 15 gives a time of 0.5 seconds.
					action.State.time = this.FreezeIdleFrame / 30.0f; // frame rate is set to 30 FPS
					action.Speed = 0;
				}
				else
				{
					if (DisableIdleRandom)
						action.State.normalizedTime = 0f;
					else
						action.State.normalizedTime = UnityEngine.Random.value;

					action.Speed = 1f;
				}
			}
			
			if (action.State.clip == this.Idle)
			{
				// always running
				action.StateWeight = 1;
				action.State.enabled = true;
			}
		}
		this.current = null;
	}

	protected override void PausableUpdate()
	{
		this.UpdateWeights();
		this.AdvanceAnimations();
	}

	void UpdateWeights()
	{
		float commonWeight = 0;
		for (int i = 0; i < this.actions.Count; i++)
		{
			Action action = this.actions[i];
			if (action.State.clip == this.Idle
				|| action.State.clip == this.TiredIdle)
			{
				continue;
			}

			// smoothly fade in/out the current/other animations
			float detla = (action == current || action == step) ? 1 : -1;
			// step is cleared after one pass, so a stepped action gets only a single frame's
			// weight increase.
			if (action == step) step = null;
			// For example, with fadeLength 0.1 and deltaTime 0.02, weight changes by 0.2 per frame
			// and goes from 0 to full in 5 frames.
			action.StateWeight = Mathf.Clamp01(action.StateWeight + detla * this.deltaTime / this.fadeLength);

			commonWeight += action.StateWeight;
		}

		// For example, if the other actions use 0.6, rest is 0.4; with tiredFade 0.25, Idle gets
		// 0.3 and TiredIdle gets 0.1.
		float restWeight = Mathf.Clamp01(1 - commonWeight);
		if (this.TiredIdle)
		{
			// When Idle already has zero weight and Tired is set, the switch to tired idle is
			// instant instead of faded.
			if (Mathf.Approximately(FindAction(this.Idle).StateWeight, 0f)
				&& this.Tired)
				tiredFade = 1f;
			else
				tiredFade = Mathf.Clamp01(tiredFade + (this.Tired ? 1 : -1) * this.deltaTime / this.fadeLength);
		}
		float idleWeight = restWeight * (1 - tiredFade);
		float tiredWeight = restWeight * tiredFade;

		if (this.Idle)
		{
			FindAction(this.Idle).StateWeight = idleWeight;
		}
		if (this.TiredIdle)
		{
			FindAction(this.TiredIdle).StateWeight = tiredWeight;
		}
	}

	void AdvanceAnimations()
	{
		for (int i = 0; i < this.actions.Count; i++)
		{
			Action action = this.actions[i];
			if (action.StateWeight > 0)
			{
				action.State.enabled = true;
				action.State.time += action.Speed * this.deltaTime;

				// ending animation
				if (action.State.wrapMode != WrapMode.ClampForever && !action.Forever)
				{
					if (action.State.time > action.StateLength)
					{
						if (this.current != null && this.current == action)
						{
							// avoid multi ending animation
							if (this.current.Ability == null || this.current.Ability.Desc.Continuous || this.current.Ability.FinishedCast)
							{
								this.current = null;
							}
						}
					}
				}
			}
			else
			{
				action.State.enabled = false;
			}
		}
	}
	
	public Action FindAction(AnimationClip clip)
	{
		for (int i = 0; i < this.actions.Count; i++)
		{
			Action action = this.actions[i];
			if (action.State.clip == clip)
				return action;
		}
		return null;
	}

	public Action Play(AnimationClip clip, float speed, bool forever)
	{
		// An unknown clip leaves current null, which works the same as Stop.
		this.current = this.FindAction(clip);
		if (this.current != null)
		{
			this.current.State.time = 0;
			this.current.Speed = speed;
			this.current.Forever = forever;
		}
		return this.current;
	}

	public Action Play(AnimationClip clip, float speed)
	{
		return this.Play(clip, speed, false);
	}

	public Action Play(AnimationClip clip)
	{
		return this.Play(clip, 1f);
	}

	public Action PlayForever(AnimationClip clip)
	{
		return this.Play(clip, 1f, true);
	}

	public void Stop()
	{
		this.current = null;
	}

	public bool IsPlaying(AnimationClip clip)
	{
		return this.current != null && this.current.State.clip == clip;
	}

	public bool IsPlaying()
	{
		return this.current != null;
	}

	public Action Step(AnimationClip clip, float speed)
	{
		Action action = this.FindAction(clip);
		// Stepping the current clip is ignored and returns the step already set, which may be
		// null.
		if (action != this.current) // ignore step for current animation
			this.step = action;
		return this.step;
	}

	public Action Step(AnimationClip clip)
	{
		return this.Step(clip, 1f);
	}
}

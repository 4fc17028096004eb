/*
 * Switches a unit's look from ranged to melee. Awake shows only the ranged renderers. SwitchState
 * shows the melee and transition renderers, plays the draw sound and Clip, and waits the clip's
 * length. It then hides the transition renderers and puts the melee idle, walk and death clips on
 * the sibling PausableAnimation, MoveVisual and DeathAnimation components, so later animation uses
 * the melee versions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ToMeleeVisual : PausableCoroutineBehaviour
{
	private PausableAnimation animation;
	public AnimationClip Clip;
	public AnimationClip MeleeIdle;
	public AnimationClip MeleeWalk;
	public AnimationClip MeleeDie;

	public List<Renderer> RangedRenderers;
	public List<Renderer> MeleeRenderers;
	public List<Renderer> SwitchRenderers;
	public float MeleeWalkAnimatedSpeed;

	[Audio]
	public string audioItemName = "sfx_generic/sword_draw";

	public override void Awake()
	{
		base.Awake();

		animation = GetComponent<PausableAnimation>();
		for (int i = 0; i < SwitchRenderers.Count; i++)
		{
			Renderer rend = SwitchRenderers[i];
			rend.enabled = false;
		}
		for (int i = 0; i < MeleeRenderers.Count; i++)
		{
			Renderer rend = MeleeRenderers[i];
			rend.enabled = false;
		}
		for (int i = 0; i < RangedRenderers.Count; i++)
		{
			Renderer rend = RangedRenderers[i];
			rend.enabled = true;
		}
	}

	public IEnumerator SwitchState()
	{
		// switch renderer
		for (int i = 0; i < RangedRenderers.Count; i++)
		{
			Renderer rend = RangedRenderers[i];
			rend.enabled = false;
		}
		for (int i = 0; i < MeleeRenderers.Count; i++)
		{
			Renderer rend = MeleeRenderers[i];
			rend.enabled = true;
		}
		for (int i = 0; i < SwitchRenderers.Count; i++)
		{
			Renderer rend = SwitchRenderers[i];
			rend.enabled = true;
		}

		// play sound
		if (!string.IsNullOrEmpty(audioItemName))
		{
			// An empty or null sound name skips the sound.
			Singleton<Sound>.Instance.Play(this.audioItemName);
		}

		// play animation
		animation.Play(Clip);
		yield return WaitForSeconds(Clip.length);

		// Stop switch animation
		for (int i = 0; i < SwitchRenderers.Count; i++)
		{
			Renderer rend = SwitchRenderers[i];
			rend.enabled = false;
		}

		// apply props
		this.GetComponent<PausableAnimation>().Idle = MeleeIdle;

		// SwitchState expects MoveVisual and DeathAnimation components on the same object.
		MoveVisual moveVisual = this.GetComponent<MoveVisual>();
		moveVisual.Clip = MeleeWalk;
		// A MeleeWalkAnimatedSpeed of zero or less keeps MoveVisual's current AnimatedSpeed.
		if (MeleeWalkAnimatedSpeed > 0)
		{
			moveVisual.AnimatedSpeed = MeleeWalkAnimatedSpeed;
		}

		DeathAnimation deathAnim = this.GetComponent<DeathAnimation>();
		deathAnim.Clip = MeleeDie;
	}
}

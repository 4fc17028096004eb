using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns fireballs every Frequency seconds and keeps their end point at the last blocking target
/// or at melee range.
/// </summary>
public class FirebreathAnimation : PausableBehaviour
{
	public GameObject Fireball;
	public float Offset;
	public float Frequency;

	private float last;
	private List<FirebreathBallAnimation> balls = new List<FirebreathBallAnimation>();
	//inits from Fire Breath animation
	private Ability ability; 
	//if the animation is terminated
	private bool terminated;

	protected override void PausableUpdate()
	{
		// After termination no new balls spawn; the object is only destroyed once every live ball
		// has reported Dead.
		if (terminated)
		{
			//destroy this object's gameObject, if no more balls
			if (balls.Count == 0)
				PoolService.Destroy(GameObject);
			return;
		}
		
		if (Time.time > last + Frequency)
		{
			last = Time.time;

			GameObject ball = PoolService.Instantiate(Fireball) as GameObject;
			ball.transform.parent = Transform;
			ball.transform.localPosition = Vector3.zero;

			FirebreathBallAnimation component = ball.GetComponent<FirebreathBallAnimation>();
			component.Dead += BallDead;
			component.StartX = Offset;
			// The 0.5 offset matches the one used for maxEndPoint below.
			component.EndX = 0.5f+(ability.Desc as AttackAbilityDesc).Range;
			balls.Add(component);
		}

		if (this.ability != null && ability.Targets != null && ability.Targets.Count > 0)
		{	
			//without after damage target, set fire ball's EndX to max attack range
			float maxEndPoint = 0.5f+ability.Desc.MeleeFrontRange;
			//get the last target
			Unit lastTarget = ability.Targets[ability.Targets.Count - 1];
			//if last target has a inverted counter direction of the damage direction
			if (((int)lastTarget.CounterDirection & (int)ability.Desc.DamageDirection) > 0)
			{
				// The visual item's position is preferred over the logical position so the ball
				// stops where the target is drawn.
				if(lastTarget.Item)
					//set fire ball's EndX to last target position
					maxEndPoint = lastTarget.Item.transform.position.x - Transform.position.x;
				else
					maxEndPoint = lastTarget.Position.x - Transform.position.x;
			}

			//set fire ball's EndX to max attack range
			foreach (var ball in this.balls)
				ball.EndX = maxEndPoint;
		}
	}
	
	private void OnStopEffect()
	{
		terminated = true;
	}

	void BallDead(FirebreathBallAnimation ball)
	{
		balls.Remove(ball);
	}
	
	public void SetAbility(Ability ability)
	{
		this.ability = ability;
	}
}

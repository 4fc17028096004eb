using UnityEngine;

/// <summary>
/// Fire-breath particles that get cut off at the first blocking target, with a hit effect placed
/// there.
/// </summary>
public class FirebreathParticlesAnimation : PausableBehaviour
{
	public ParticleSystem[] Systems;
	public float ShieldOffset;

	public GameObject Hit;

	//inited from Animation.cs
	private Ability ability;
	//if effect is terminated
	private bool terminated;

	private GameObject hit;
	private float x = float.PositiveInfinity;

	public override void Awake()
	{
		base.Awake();
	}

	protected override void PausableUpdate()
	{
		if (this.ability != null && ability.Targets != null && ability.Targets.Count > 0)
		{
			bool createHit = false;
			// Reset every frame, so when no target blocks, particles are no longer cut off.
			x = float.PositiveInfinity;
			//getting the last target
			Unit lastTarget = ability.Targets[ability.Targets.Count - 1];
			// A target counts as blocking only when its CounterDirection shares a flag with the
			// ability's DamageDirection.
			if (((int) lastTarget.CounterDirection & (int) ability.Desc.DamageDirection) > 0)
			{
				x = lastTarget.Position.x - ShieldOffset;
				createHit = true;
			}

			//if should have hit
			if (createHit)
			{
				//if hit has not yet instantiated
				if (!hit)
					hit = PoolService.Instantiate(Hit) as GameObject;

				Vector3 pos = new Vector3(x, lastTarget.Position.y);
				pos.z = transform.position.z;
				hit.transform.position = pos;
			}
			else if (hit)
				hit.BroadcastMessage("OnStopEffect");
		}
	
		//destroy if gameObject if terminated
		if (terminated)
		{
			// ORed over all systems, so destruction waits until every system
			// has finished; an empty Systems array never destroys.
			bool aliveSystem = Systems.Length == 0;
			for (int i = 0; i < Systems.Length; i++)
				aliveSystem |= Systems[i].IsAlive();
			
			if (!aliveSystem)
				PoolService.Destroy(this.gameObject);
		}
	}

	void LateUpdate()
	{
		for (int i = 0; i < Systems.Length; i++)
		{
			ParticleSystem current = Systems[i];

			// Runs after Update so it uses the x set this frame; the buffer is newly allocated
			// each frame for every system.
			ParticleSystem.Particle[] ps = new ParticleSystem.Particle[current.particleCount];
			current.GetParticles(ps);
			for (int j = 0; j < ps.Length; j++)
			{
				ParticleSystem.Particle p = ps[j];

				// kill particles near hit point
				if (p.position.x > x)
					p.lifetime = -1;

				ps[j] = p;
			}
			current.SetParticles(ps, ps.Length);
		}
	}

	private void OnStopEffect()
	{
		if (terminated)
			return;

		//stop the particle systems without children
		terminated = true;
		// Passing false stops only these systems and leaves child systems running.
		for (int i = 0; i < Systems.Length; i++)
			Systems[i].Stop(false);

		if (hit)
			hit.BroadcastMessage("OnStopEffect");
	}

	public void SetAbility(Ability ability)
	{
		this.ability = ability;
	}
}

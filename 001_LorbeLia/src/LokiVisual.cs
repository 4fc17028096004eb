using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LokiVisual : Visual
{
	/// <summary>Prefab that has walking animation.</summary>
	public GameObject LokiPrefab;

	/// <summary>Particle system for Loki's projectiles.</summary>
	public GameObject LokiProjectile;

	/// <summary>Clip of throwing animation.</summary>
	public AnimationClip ThrowClip;

	/// <summary>Frame of throwing animation when projectile are waved out.</summary>
	public int ThrowFrame;

	/// <summary>Max height of jumps.</summary>
	public float MaxHeight;

	PausableAnimation animation;

	GameObject loki;

	List<GameObject> projectiles;

	void Start()
	{
		projectiles = new List<GameObject>();

		// The field holds the spawned Loki model, while the local below holds the registry's Loki,
		// which is only used for its grid.
		this.loki = PoolService.Instantiate(LokiPrefab) as GameObject;

		// Default (1, -1)
		var dest = new Grid(1, -1);

		// Use Loki's grid if registered
		var loki = PausableSingleton<Stage>.Instance.Registry.GetLoki();
		if (loki != null)
		{
			dest = loki.Grid;
		}

		var world = PausableSingleton<Stage>.Instance.Field.ToWorld(dest);
		this.loki.transform.SetXY(world);
		// The z value follows the target row and column, so the model sorts correctly against
		// other units.
		this.loki.transform.SetZ(ZSorter.GetZ(dest.y, 3f, dest.x));

		animation = this.loki.GetComponentInChildren<PausableAnimation>();
	}

	public override void DoCast(Ability ability)
	{
		var action = animation.Play(ThrowClip);
		// ThrowFrame (at 30 fps) is reached when charge-up plus duration ends. For example, frame
		// 15 over 0.25 s gives speed 2.
		action.Speed = 1f * ThrowFrame / 30f / (ability.Desc.ChargeUp + ability.Desc.Duration);
	}

	public override void DoAction(Ability ability)
	{
		StartPausableCoroutine(Action(ability));
	}

	/// <summary>
	/// Each throw gets its own coroutine and projectile, so several can be in flight at once.
	/// </summary>
	IEnumerator Action(Ability ability)
	{
		// Create projectile parent
		var projectile = new GameObject(LokiProjectile.name);
		projectile.transform.SetXY(ability.Args.Position);
		projectile.transform.SetZ(ZSorter.GetFrontZ());
		projectiles.Add(projectile);

		// Create child which will be managed by PausableComponent (mover script cannot be controlled by it).
		var model = PoolService.Instantiate(LokiProjectile, projectile.transform.position, projectile.transform.rotation) as GameObject;
		model.transform.parent = projectile.transform;

		// Move projectile
		while (!ability.FinishedAction)
		{
			// Parabola between 0 and MaxHeight, peaking at t = 0.5
			var t = ability.Args.Float;
			// For example, t = 0.25 gives 0.75 * MaxHeight, and t = 0 or 1 gives 0.
			var height = 4 * MaxHeight * (t - t * t);

			model.transform.localPosition = Vector3.up * height;

			// The parent follows the ground position while the child carries only the height.
			projectile.transform.SetXY(ability.Args.Position);
			yield return null;
		}

		projectiles.Remove(projectile);
		PoolService.Destroy(projectile);
	}

	/// <summary>
	/// Projectiles still in flight and the Loki model are released with this visual.
	/// </summary>
	void OnDestroy()
	{
		for (int i = 0; i < projectiles.Count; i++)
		{
			PoolService.Destroy(projectiles[i]);
		}
		PoolService.Destroy(loki);
	}
}

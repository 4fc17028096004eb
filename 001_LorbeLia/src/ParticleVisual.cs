/*
 * On action, spawns impactEffect at the target grid cell's world position and releases it after
 * impactDuration seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ParticleVisual : Visual
{
	public GameObject impactEffect;
	public float impactDuration;

	public override void DoAction(Ability ability)
	{
		base.DoAction(ability);

		// Play ability's particle
		if (impactEffect != null)
		{
			StartPausableCoroutine(PlayEffect(ability));
		}
	}

	IEnumerator PlayEffect(Ability ability)
	{
		// Spawn original position
		var impact = PoolService.Instantiate(impactEffect) as GameObject;
		impact.transform.SetXY(PausableSingleton<Stage>.Instance.Field.ToWorld(ability.Args.Grid));
		impact.transform.SetZ(ZSorter.GetFrontLayerZ(ability.Args.Grid.y));

		// Wait for finishing effect
		float time = 0;
		// Sums frame times, so with impactDuration 0 the loop is skipped and the effect is
		// released without yielding.
		while (time < impactDuration)
		{
			time += Time.deltaTime;
			yield return null;
		}

		PoolService.Destroy(impact);
	}
}

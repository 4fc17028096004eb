/*
 * Runs one coroutine per action that hides the renderer picked by Args.Index and spawns a pooled
 * raven at this transform. It then chains the raven's flight to Args.Position, its hover and its
 * return to the unit. The ravens list tracks ravens still in flight so OnDestroy can release them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// Spawn raven which flies to the target, hovers over it and returns.
/// </summary>
public class OdinSendRavenVisual : Visual
{
	/// <summary>
	/// Raven particle prefab. No cloud.
	/// </summary>
	public GameObject RavenPrefab;

	public Renderer Hunin, Munin;

	List<GameObject> ravens = new List<GameObject>();

	public override void DoAction(Ability ability)
	{
		base.DoAction(ability);

		StartPausableCoroutine(Action(ability));
	}

	IEnumerator Action(Ability ability)
	{
		// Indices other than 0 and 1 hide neither renderer.
		if (ability.Args.Index == 0)
		{
			Hunin.enabled = false;
		}
		else if (ability.Args.Index == 1)
		{
			Munin.enabled = false;
		}

		var desc = ability.Desc as OdinSendRavenAbilityDesc;

		var ravenObj = PoolService.Instantiate(RavenPrefab, Transform.position, Quaternion.identity) as GameObject;
		ravens.Add(ravenObj);

		var raven = ravenObj.GetComponent<Raven>();
		yield return StartPausableCoroutine(raven.MoveToPoint(ability.Args.Position, desc.Speed));
		yield return StartPausableCoroutine(raven.HoverOver(desc.HoverOverTime));
		// The unit's position is read when the return leg starts, after the hover.
		yield return StartPausableCoroutine(raven.MoveToPoint(ability.Unit.Position, desc.Speed));

		ravens.Remove(ravenObj);
		PoolService.Destroy(ravenObj);

		Hunin.enabled = true;
		Munin.enabled = true;
	}

	void OnDestroy()
	{
		for (int i = 0; i < ravens.Count; i++)
		{
			PoolService.Destroy(ravens[i]);
		}

		Hunin.enabled = false;
		Munin.enabled = false;
	}
}

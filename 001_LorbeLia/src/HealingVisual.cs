/*
 * Plays its Effect at the ability's position on action and stops it on destroy.
 */
using UnityEngine;

public class HealingVisual : Visual
{
	public Effect Effect;

	public override void DoAction(Ability ability)
	{
		Effect.Play(ability.Args.Position);
	}

	void OnDestroy()
	{
		Effect.Stop();
	}
}

/*
 * Places the spear at the ability's position, with its Z taken from the front layer of the
 * ability's grid row.
 */
using UnityEngine;

public class FallingSpearAnimation : PausableCoroutineBehaviour
{
	public FallingSpearAnimation()
	{
	}
	
	public void SetAbility(Ability ability)
	{
		TransformHelper.SetXY(this.Transform, ability.Args.Position);
		TransformHelper.SetZ(this.Transform, ZSorter.GetFrontLayerZ(ability.Args.Grid.y ));
	}
}

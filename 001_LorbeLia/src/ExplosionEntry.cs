/*
 * Entity-spawning mystery outcome shown with the negative mystery effect.
 */
using UnityEngine;

public class ExplosionEntry : EntityEntry
{
	public override GameObject Effect
	{
		get { return Constants.Instance.MysteryEffectNegative; }
	}
}

/*
 * Attack ability data with a stun effect duration defaulting to 3.0; Logic selects FallingSpell.
 */
using System;
using UnityEngine;

[Serializable]
public class FallingSpellDesc : AttackAbilityDesc
{
	public float StunEffectDuration = 3.0f;

    public override Type Logic
    {
        get
        {
            return typeof(FallingSpell);
        }
    }
}

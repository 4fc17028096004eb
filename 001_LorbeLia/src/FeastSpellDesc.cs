/*
 * Ability data carrying MoonstonesCount, default zero; Logic selects FeastSpell to run it.
 */
using System;
using UnityEngine;

[Serializable]
public class FeastSpellDesc : AbilityDesc
{
	public int MoonstonesCount = 0;
    public override Type Logic
    {
        get
        {
            return typeof(FeastSpell);
        }
    }
}

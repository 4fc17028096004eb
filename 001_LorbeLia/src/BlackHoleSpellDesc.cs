/*
 * Serializable ability data holding MinX, whose Logic property selects BlackHoleSpell as the
 * runtime type.
 */
using System;
using UnityEngine;

[Serializable]
public class BlackHoleSpellDesc : AbilityDesc
{
	public int MinX;

    public override Type Logic
    {
        get
        {
            return typeof(BlackHoleSpell);
        }
    }
}

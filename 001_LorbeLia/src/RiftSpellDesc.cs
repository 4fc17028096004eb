/*
 * Ability data with no extra fields; Logic selects RiftSpell.
 */
using System;

[Serializable]
public class RiftSpellDesc : AbilityDesc
{
    public override Type Logic
    {
        get
        {
            return typeof(RiftSpell);
        }
    }
}

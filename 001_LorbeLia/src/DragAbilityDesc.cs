/*
 * Ability descriptor adding an action vertical, run by DragAbility.
 */
using UnityEngine;
using System;

[Serializable]
public class DragAbilityDesc : AbilityDesc
{
    public Vertical ActionVertical;

    public override Type Logic
    {
        get
        {
            return typeof(DragAbility);
        }
    }
}

/*
 * Ability descriptor adding speed and periodic troll healing, run by LokiAbility.
 */
using System;
using UnityEngine;

[Serializable]
public class LokiAbilityDesc : AbilityDesc
{
    public float Speed;
    public int TrollHealing;
    public float TrollHealingInterval;

    public override Type Logic
    {
        get
        {
            return typeof(LokiAbility);
        }
    }
}

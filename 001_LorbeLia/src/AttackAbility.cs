/*
 * Empty subclass keeping all base Ability behaviour; FartAbility derives from it.
 */
using UnityEngine;

public class AttackAbility : Ability
{

}

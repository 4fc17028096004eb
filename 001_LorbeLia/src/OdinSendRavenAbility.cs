/*
 * Keeps the ability busy for as long as a flight to Args.Position at Desc.Speed plus HoverOverTime
 * takes, then finishes. For example, a distance of 10 at speed 5 with a 1 s hover gives 3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OdinSendRavenAbility : Ability 
{
    public OdinSendRavenAbility()
    {

    }

    public OdinSendRavenAbilityDesc Desc
    {
        get { return base.Desc as OdinSendRavenAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        return true;
    }

    protected override void DoAction()
    {
        base.DoAction();

        StartPausableCoroutine(Action());
    }

    private IEnumerator Action()
    {
        float moveTime = (Args.Position - Unit.Position).magnitude / Desc.Speed;
        yield return WaitForSeconds(moveTime + Desc.HoverOverTime);

        OnFinishedAction();
    }
}

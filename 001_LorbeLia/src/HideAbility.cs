/*
 * IsValid needs a matching unit within melee front range. Casting sets the descriptor's armor and
 * hides the unit. The action coroutine ends when no such unit remains and HiddenTimeout stage
 * seconds have passed, whichever comes later; it then restores the unit's own armor, unhides it
 * and signals the action finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HideAbility : Ability
{
	public new HideAbilityDesc Desc
	{
		get
		{
			return base.Desc as HideAbilityDesc;
		}
	}

	public override bool IsValid(AbilityArgs args)
	{
		if (!base.IsValid(args))
		{
			return false;
		}
		return UnitExistsMatchLine(MeleeFrontRange);
	}

	protected override void DoCast()
	{
		base.DoCast();
		this.Unit.Armor = Desc.Armor;
		this.Unit.Hidden = true;
	}

	protected override void DoAction()
	{
		base.DoAction();
		StartPausableCoroutine(Action());
	}

	IEnumerator Action()
	{
		var start = Stage.Instance.Time;
		while (UnitExistsMatchLine(MeleeFrontRange) || Stage.Instance.Time < start + Desc.HiddenTimeout)
		{
			yield return null;
		}
		this.Unit.Armor = this.Unit.Desc.Armor;
		this.Unit.Hidden = false;

        OnFinishedAction();
	}
}

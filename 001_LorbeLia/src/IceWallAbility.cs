/*
 * The action spawns the descriptor's IceWall Viking at column GridX in every lane from 0 to the
 * field's max y.
 */
using UnityEngine;

public class IceWallAbility : Ability
{
	float lastUnhide;

	public new IceWallAbilityDesc Desc
	{
		get
		{
			return base.Desc as IceWallAbilityDesc;
		}
	}

	protected override void DoCast()
	{
		base.DoCast();
	}

	protected override void DoAction()
	{
		base.DoAction();
		for (int y = 0; y <= Stage.Instance.Field.Max.y; y++)
		{
			Stage.Instance.AddViking(new Grid(Desc.GridX, y), Desc.IceWall, true);
		}
	}
}

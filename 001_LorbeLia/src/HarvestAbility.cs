/*
 * Drops food at the caster's grid. On a food hotspot tile it lowers the tile's deposit by one and
 * drops the big pickable; elsewhere it drops the normal one.
 */
using UnityEngine;

public class HarvestAbility : Ability
{
	public new HarvestAbilityDesc Desc
	{
		get
		{
			return base.Desc as HarvestAbilityDesc;
		}
	}

	protected override void DoAction()
	{
		base.DoAction();
		if (Stage.Instance.Registry.GetTile(this.Unit.Grid).Property == TileProperty.FoodHotspot)
		{
			Stage.Instance.Registry.GetTile(this.Unit.Grid).Deposit--;
			Singleton<PickableService>.Instance.AddPickable(this.Unit.Grid, Constants.Instance.PickableFoodBig);
		}
		else
		{
			Singleton<PickableService>.Instance.AddPickable(this.Unit.Grid, Constants.Instance.PickableFood);
		}
	}
}

/*
 * Keeps one pooled instance of Prefab at the target grid cell on the back layer from action until
 * finish, interrupt or destroy.
 */
using UnityEngine;

public class RiftVisual : Visual
{
	public GameObject Prefab;

	GameObject instance;

	public override void DoAction(Ability ability)
	{
		instance = PoolService.Instantiate(Prefab) as GameObject;
		instance.transform.SetXY(PausableSingleton<Stage>.Instance.Field.ToWorld(ability.Args.Grid));
		instance.transform.SetZ(ZSorter.GetBackLayerZ(ability.Args.Grid.y));
	}

	public override void DoInterrupt(Ability ability)
	{
		PoolService.Destroy(instance);
	}

	public override void DoFinish(Ability ability)
	{
		PoolService.Destroy(instance);
	}

	void OnDestroy()
	{
		PoolService.Destroy(instance);
	}
}

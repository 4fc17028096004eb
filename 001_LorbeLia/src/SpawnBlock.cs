/*
 * Counts down the living units of one spawn block and drops pickables once the count reaches zero.
 */
using UnityEngine;

public class SpawnBlock {

    public SpawnBlockDesc Desc;

    private int unitLeft;

    public SpawnBlock(SpawnBlockDesc desc, int iteration) {
        this.Desc = desc;
        this.unitLeft = desc.GetCount(iteration);
    }

    public void OnUnitDied(Unit unit) {
        this.unitLeft--;
        // With a count of 3, the third death brings unitLeft to 0. The pickables then go to the
        // dying unit's grid for VikingPosition, and otherwise to a default Grid.
        if (this.unitLeft <= 0 && Desc.SpawnPickableType != SpawnPickableType.None) {
            Grid spawnGrid = new Grid();
            switch (Desc.SpawnPickableType) {
                case SpawnPickableType.VikingPosition:
                    spawnGrid = unit.Grid;
                    break;
            }
            PickableDesc pickable = Desc.SpawnPickable != null ? Desc.SpawnPickable : Constants.Instance.DefaultSpawnPickable;
            for (int i = 0; i < Desc.SpawnPickableCount; ++i) {
                Singleton<PickableService>.Instance.AddPickable(spawnGrid, pickable);
            }
        }
    }
}

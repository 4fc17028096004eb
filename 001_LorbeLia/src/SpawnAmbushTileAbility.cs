using UnityEngine;

public class SpawnAmbushTileAbility : Ability
{
    public SpawnAmbushTileAbility() { }

    public SpawnAmbushTileAbilityDesc Desc
    {
        get { return base.Desc as SpawnAmbushTileAbilityDesc; }
    }

    protected override void DoAction()
    {
        base.DoAction();

        for (int i = 0; i < this.Desc.Grids.Length; i++)
        {
            GridDesc grid = this.Desc.Grids[i];
            Tile tile = Stage.Instance.Registry.GetTile((Grid)grid);

            // Only Normal tiles become Ambush; any other tile is left as it is and a warning is
            // logged.
            if (tile.Property == TileProperty.Normal)
            {
                tile.Property = TileProperty.Ambush;
            }
            else
            {
                Debug.LogWarning("Tile " + grid + " isn't empty: " + tile.Property);
            }
        }
    }
}

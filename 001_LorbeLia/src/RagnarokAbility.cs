/*
 * Hits a number of field tiles with TileDamage as Lava, picking the tiles column by column from
 * FromColumn toward ToColumn.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagnarokAbility : Ability
{
    public RagnarokAbilityDesc Desc
    {
        get { return base.Desc as RagnarokAbilityDesc; }
    }

    public override bool IsValid(AbilityArgs args)
    {
        if (!base.IsValid(args))
        {
            return false;
        }

        return true;
    }

    protected override void DoCast()
    {
        base.DoCast();
    }

    protected override void DoAction()
    {
        base.DoAction();

        List<Tile> targetTiles = new List<Tile>();
        int currentColumn = this.Desc.FromColumn;

        // Each pass picks one random eligible tile in currentColumn that is not already chosen.
        // When that column has none left, currentColumn moves right and the search goes on. For
        // example, FromColumn 2, TileCount 3 and two eligible tiles in column 2 give both of those
        // plus one from column 3. If the columns through ToColumn run out, fewer than TileCount
        // tiles are hit.
        for (int i = 0; i < this.Desc.TileCount; i++)
        {
            for (int j = currentColumn; j <= this.Desc.ToColumn ; j++)
            {
                Grid from = new Grid(currentColumn, Stage.Instance.Field.Min.y);
                Grid to = new Grid(currentColumn, Stage.Instance.Field.Max.y);
                List<Tile> tiles = Stage.Instance.Registry.GetTiles(from, to, TileProperty.Normal, TileProperty.FoodHotspot, TileProperty.Boulder, TileProperty.Blocker, TileProperty.Marsh, TileProperty.Spring, TileProperty.Ambush);

                tiles.RemoveAll(delegate(Tile match)
                {
                    return targetTiles.Contains(match);
                });

                if (tiles.Count == 0)
                {
                    currentColumn = j + 1;
                    continue;
                }

                targetTiles.Add(tiles[Random.Range(0, tiles.Count)]);

                break;
            }
        }

        for (int i = 0; i < targetTiles.Count; i++)
        {
            targetTiles[i].DoHit(this.Desc.TileDamage, TileProperty.Lava);
        }
    }
}

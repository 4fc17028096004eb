/*
 * Places random boulder and ambush tiles on the stage field for an endless round. Spawn picks the
 * ramping entry for the round, collects candidate tiles, and splits the entry's amount randomly
 * between boulders and ambushes. Boulders go anywhere in the candidate area, and ambushes only
 * within the entry's column bounds. SetRandomTile removes each chosen cell from the shared
 * candidate list, so no cell is used twice.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class EndlessTileSpawnDesc : Desc
{
    [Serializable]
    public class TileRampingEntry
    {
        public int Round;
        public int Amount;

        /// <summary>
        /// x is the lowest and y the highest column, both inclusive, where ambushes may be placed.
        /// </summary>
        public Vector2 AbushColumnBounds;
    }

    public TileRampingEntry[] Ramping;

    public int Spawn(int round)
    {
        TileRampingEntry entry = null;

        // Keeps the last entry whose Round is at most the given round and stops at the first later
        // one, so Ramping must be sorted by ascending Round. Example: entries at rounds 0, 5 and
        // 10 with round 7 select the round-5 entry.
        for (int i = 0; i < Ramping.Length; ++i)
        {
            var ramping = Ramping[i];
            if (ramping.Round <= round)
            {
                entry = ramping;
            }
            else
            {
                break;
            }
        }

        if (entry == null || entry.Amount == 0)
        {
            return 0;
        }

        List<Grid> validTiles = new List<Grid>();
        // Candidates are every row from 0 to Max.y and columns 2 through Max.x - 1.
        for (int i = 0; i <= PausableSingleton<Stage>.Instance.Field.Max.y; ++i)
        {
            for (int j = 2; j <= PausableSingleton<Stage>.Instance.Field.Max.x - 1; ++j)
            {
                validTiles.Add(new Grid(j, i));
            }
        }

        // Integer Random.Range excludes its upper bound, so between 0 and Amount ambushes are
        // chosen, and the rest are boulders. Example: Amount 3 with 1 ambush leaves 2 boulders.
        int numAmbushes = UnityEngine.Random.Range(0, entry.Amount + 1);

        int numBoulders = entry.Amount - numAmbushes;

        for (int i = 0; i < numBoulders && validTiles.Count > 0; ++i)
        {
            SetRandomTile(validTiles, TileProperty.Boulder);
        }

        // Boulders are placed before this filter, so cells they took are already gone from the
        // list.
        validTiles.RemoveAll((e)=> e.x < entry.AbushColumnBounds.x || e.x > entry.AbushColumnBounds.y);

        for (int i = 0; i < numAmbushes && validTiles.Count > 0; ++i)
        {
            SetRandomTile(validTiles, TileProperty.Ambush);
        }

        // Returns the number of ambushes chosen, which can be more than were placed if candidates
        // ran out.
        return numAmbushes;
    }

    private static void SetRandomTile(List<Grid> validTiles, TileProperty property)
    {
        int index = UnityEngine.Random.Range(0, validTiles.Count);
        Tile tile = PausableSingleton<Stage>.Instance.Registry.GetTile(validTiles[index]);
        validTiles.RemoveAt(index);
        tile.Property = property;
    }
}

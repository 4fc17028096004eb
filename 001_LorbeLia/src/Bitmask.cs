/*
 * Defines single-bit flags for unit type, target finder and rank, and a Mask holding an int that
 * is tested against those bits.
 */
using System;

[Flags]
public enum Options
{
    None = 0,

    TYPE_TROLLS = 1 << 0,
    TYPE_VIKINGS = 1 << 1,

    TYPE_MELEE = 1 << 2,
    TYPE_RANGE = 1 << 3,

    FINDER_RANDOM = 1 << 4,
    FINDER_CLOSEST = 1 << 5,
    FINDER_FARTHEST = 1 << 6,

    RANK_1HERO = 1 << 7,
    RANK_2MARSHAL = 1 << 8,
    RANK_3ELITE = 1 << 9,
    RANK_4VETERAN = 1 << 10,
    RANK_5NINJA = 1 << 11,
    RANK_6DEFAULT = 1 << 12,
    RANK_7REGULAR = 1 << 13,
    RANK_8TRAINEE = 1 << 14,
    RANK_9SLOBBERKNOCKER = 1 << 15,

    TYPE_COWARDS = 1 << 16,
}

public class Mask
{
    public int Value;

    public bool Contains(int opt)
    {
        // True when opt and Value share any set bit; e.g. Value 6 with opt 4 gives 4, so true.
        return (opt & Value) > 0;
    }
}

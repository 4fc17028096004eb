/*
 * Serializable grid coordinate that prints as "[x,y]" and converts implicitly to Grid.
 */
using System;
using UnityEngine;

[Serializable]
public class GridDesc
{
    public int x;
    public int y;

    public override string ToString()
    {
        return "[" + x + "," + y + "]";
    }

    /// <summary>
    /// Converting a null GridDesc throws, because its fields are read.
    /// </summary>
    public static implicit operator Grid(GridDesc grid)
    {
        return new Grid(grid.x, grid.y);
    }
}

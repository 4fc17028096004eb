using System;
using UnityEngine;

/// <summary>
/// Rectangular array of tiles, can slide along map with scrolling.
/// </summary>
public class GridField
{
    // size stored in grid coordinates
    private Grid size;

    // upper right corner of display area in grid coordinates
    int scroll = 0;

    /// <summary>
    /// Sets the size of the GridField in Grid columns and rows.
    /// </summary>
    /// <param name="size"></param>
    public GridField(Grid size)
    {
        this.size = size;
    }

    /// <summary>
    /// Gets the size of the GridField in Grid Columns and rows. Note: This is not necessarily the same as the Stage ViewArea Column and Row count.
    /// </summary>
    public Grid Size
    {
        get
        {
            return size;
        }
    }

    public void Reset()
    {
        scroll = 0;
    }

    public Grid OffScreenRight(int y)
    {
        // One column past the right edge of the unscrolled area; scroll is not added.
        return new Grid(Size.x + 1, y);
    }

    public Grid OffScreenFarRight(int y)
    {
        return new Grid(Size.x + 2, y);
    }

    /// <summary>
    /// The visible window starts scroll columns in, so Min and Max slide right by one column for
    /// each Scroll.
    /// </summary>
    public Grid Min
    {
        get
        {
            return new Grid(scroll, 0);
        }
    }

    public Grid Max
    {
        get
        {
            return new Grid(Size.x + scroll - 1, Size.y - 1);
        }
    }

    public Vector2 MinPosition
    {
        get
        {
            // Grid y grows downward while world y grows upward, so the bottom world edge comes
            // from Max.y; the 0.5 pads to tile edges.
            return new Vector2(ToWorld(Min).x - 0.5f, ToWorld(Max).y - 0.5f);
        }
    }

    public Vector2 MaxPosition
    {
        get
        {
            return new Vector2(ToWorld(Max).x + 0.5f, ToWorld(Min).y + 0.5f);
        }
    }

    public Vector2 Clamp(Vector2 vector)
    {
        Vector2 min = MinPosition;
        Vector2 max = MaxPosition;
        float x = Mathf.Clamp(vector.x, min.x, max.x);
        float y = Mathf.Clamp(vector.y, min.y, max.y);
        return new Vector2(x, y);
    }

    public void Scroll()
    {
        scroll++;
    }

    public bool Contains(Grid grid)
    {
        Grid min = Min;
        Grid max = Max;

        return grid.x >= min.x && grid.x <= max.x && grid.y >= min.y && grid.y <= max.y;
    }

    public bool Contains(Rect rect)
    {
        Vector2 min = MinPosition;
        Vector2 max = MaxPosition;

        return new Rect(min.x, min.y, max.x - min.x, max.y - min.y).IntersectsWith(rect);
    }

    /// <summary>
    /// Inverse of ToWorld: world origin is the field centre, which for even sizes lies on a tile
    /// border.
    /// </summary>
    public Grid ToGrid(Vector2 world)
    {
        Grid grid;

        if (size.y % 2 == 0)
        {
            // With 6 rows, world y 2.3 gives 3 - 2 - 1 = 0, the top row.
            grid.y = size.y / 2 - (int) Mathf.Floor(world.y) - 1;
        }
        else
        {
            grid.y = size.y / 2 - (int) Mathf.Floor(world.y + 0.5f);
        }

        if (size.x % 2 == 0)
        {
            grid.x = (int) Mathf.Floor(world.x) + size.x / 2;
        }
        else
        {
            grid.x = (int) Mathf.Floor(world.x + 0.5f) + size.x / 2;
        }

        return grid;
    }

    public Vector2 ToWorld(Grid grid)
    {
        Vector2 world = Vector2.zero;

        if (size.y % 2 == 0)
        {
            // With 6 rows, row 0 is at world y 2.5 and row 5 at -2.5.
            world.y = size.y / 2 - grid.y - 0.5f;
        }
        else
        {
            world.y = size.y / 2 - grid.y;
        }

        if (size.x % 2 == 0)
        {
            // With 10 columns, column 0 is at world x -4.5 and column 9 at 4.5; scroll is not
            // subtracted.
            world.x = grid.x - size.x / 2 + 0.5f;
        }
        else
        {
            world.x = grid.x - size.x / 2;
        }

        return world;
    }
}

/// <summary>
/// Grid coordinates, support addition and subtraction.
/// Location on the grid board, not on the world.
/// </summary>
public struct Grid : IEquatable<Grid>
{
    public int x;
    public int y;

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="Grid"/> struct.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    public Grid(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Walk from the first point to the second point, return the location 
    /// exactly half way between the two points.
    /// </summary>
    /// <param name="grid1">The first point.</param>
    /// <param name="grid2">The second point</param>
    /// <returns>The point between the two points</returns>
    public static Vector2 Average(Grid grid1, Grid grid2)
    {
        return new Vector2((grid1.x + grid2.x) / 2f, (grid1.y + grid2.y) / 2f);
    }

    #endregion

    #region Operators

    /// <summary>
    /// Compare if grid one and grid two are equal. 
    /// </summary>
    /// <param name="obj">Grid two</param>
    /// <returns>Boolean True if grid one equals grid two</returns>
    public override bool Equals(object obj)
    {
        if (obj is Grid)
        {
            return Equals((Grid)obj);
        }

        return base.Equals(obj);
    }

    public bool Equals(Grid other)
    {
        return this.x == other.x && this.y == other.y;
    }

    public override string ToString()
    {
        return "(" + x + " " + y + ")";
    }

    /// <summary>
    /// Example of packing two integers into a 32-bit number.
    /// </summary>
    /// <returns>32 Bit packed graph.</returns>
    public override int GetHashCode()
    {
        // x goes in the upper 16 bits and y in the lower 16, so values are unique while both fit
        // in 16 bits.
        int hash = x << 16;
        hash = hash | (ushort)y;
        return hash;
    }

    #endregion
}

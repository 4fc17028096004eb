/*
 * Holds a start point and an end point as two 2D vectors.
 */
using System;
using UnityEngine;

public struct Range
{
    public Vector2 Start;
    public Vector2 End;

    public Range(Vector2 start, Vector2 end)
    {
        Start = start;
        End = end;
    }
}

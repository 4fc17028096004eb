using System;
using UnityEngine;

/// <summary>
/// Turns 2D vectors by angles in degrees; a positive angle turns counterclockwise.
/// </summary>
public static class Vector2Helper
{
    public static Vector2 Rotate(Vector2 vector, float degrees)
    {
        double radians = degrees * Math.PI / 180.0;
        float cos = (float) Math.Cos(radians);
        float sin = (float) Math.Sin(radians);
        return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
    }

    public static Vector2 RotateAround(Vector2 point, Vector2 pivot, float degrees)
    {
        return pivot + Rotate(point - pivot, degrees);
    }

    public static Vector3 ToVector3(this Vector2 vector)
    {
        return new Vector3(vector.x, vector.y, 0f);
    }

    /// <summary>
    /// The direction's angle clockwise from up: up gives 0, right 90, down 180 and left -90.
    /// </summary>
    public static float GetRotation(Vector2 direction)
    {
        return (float) (Math.Atan2(direction.x, direction.y) * 180.0 / Math.PI);
    }
}

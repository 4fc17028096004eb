using UnityEngine;

/// <summary>
/// Sets parts of a transform's world position and keeps the rest.
/// </summary>
public static class TransformHelper
{
    public static void SetXY(this Transform transform, Vector2 xy)
    {
        transform.position = new Vector3(xy.x, xy.y, transform.position.z);
    }

    public static void SetZ(this Transform transform, float z)
    {
        Vector3 position = transform.position;
        position.z = z;
        transform.position = position;
    }
}

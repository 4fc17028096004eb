/*
 * Spins the transform by Speed degrees per second on each axis, but only while not paused.
 */
using UnityEngine;

public class RotateObject : PausableBehaviour
{
    public Vector3 Speed;

    protected override void PausableUpdate()
    {
        Transform.Rotate(Speed * Time.deltaTime);
    }
}

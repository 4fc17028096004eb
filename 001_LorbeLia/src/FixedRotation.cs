/*
 * Reapplies a fixed world rotation every LateUpdate, overriding any rotation set earlier in the
 * frame.
 */
using UnityEngine;

public class FixedRotation : MonoBehaviour
{
    public Vector3 Rotation;
    
    public void LateUpdate()
    {
        transform.rotation = Quaternion.Euler(Rotation);
    }
}

/*
 * Hands its object to PoolService for destruction Time seconds after Start.
 */
using UnityEngine;

public class SelfDestroy : PausableBehaviour
{
    public float Time;

    private void Start()
    {
        PoolService.Destroy(GameObject, Time);
    }
}

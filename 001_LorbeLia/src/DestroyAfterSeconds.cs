/*
 * Waits the configured seconds after Start, then returns its own game object through
 * PoolService.Destroy.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class DestroyAfterSeconds : MonoBehaviour
{
    [SerializeField]
    private float seconds = 2.0f;

    public IEnumerator Start()
    {
        yield return new WaitForSeconds(seconds);
        PoolService.Destroy(gameObject);
    }
}

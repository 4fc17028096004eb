/*
 * Returns its game object to the pool under the recorded prefab when OnDone is called. Whoever
 * takes the object from the pool must set Prefab first.
 */
using System;
using UnityEngine;

public class PoolWhenDone : MonoBehaviour
{
  /// <summary>
  /// Not serialized, so the prefab reference exists only at runtime and must be assigned after each
  /// pool fetch.
  /// </summary>
  [NonSerialized]
  private UnityEngine.Object prefab;

  public UnityEngine.Object Prefab
  {
    get
    {
      return prefab;
    }

    set
    {
      prefab = value;
    }
  }

  public void OnDone()
  {
    PoolService.Put(Prefab, gameObject);
  }
}

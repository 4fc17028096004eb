using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sort hook for grid items; subclasses override it to apply their own order.
/// </summary>
public class GameObjectSort : MonoBehaviour
{
    public virtual void Sort(List<GameObject> list)
    {
        // The default uses Comparer for GameObject, which does not implement IComparable, so lists
        // of two or more items throw.
        list.Sort();
    }
}

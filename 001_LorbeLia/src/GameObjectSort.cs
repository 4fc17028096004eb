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
        // The default orders items by name, since GameObject does not implement IComparable.
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
    }
}

/*
 * Orders shop item game objects by comparing their ShopItem descriptors, with null objects and
 * objects lacking a ShopItem sorted toward the end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sorts the shop items based on whether they have been bought or not.
/// </summary>
public class ShopItemSort : GameObjectSort {
    public override void Sort(List<GameObject> list) {
        list.Sort(SortByShopItem);
    }

    public static int SortByShopItem(GameObject a, GameObject b) {
        // Returning -1 when b is null puts a before it, so null objects go last.
        if(b == null) { return -1; }
        if(a == null) { return 1; }
        
        var itemA = a.GetComponent<ShopItem>();
        if(itemA == null) { return 1; }

        var itemB = b.GetComponent<ShopItem>();
        if(itemB == null) { return -1; }

        var descA = itemA.Desc;
        var descB = itemB.Desc;
        // Ordinal name order is used only when a's descriptor is null.
        if(descA != null) { return descA.CompareTo(descB); }
        return string.Compare(a.name, b.name, StringComparison.Ordinal);
    }
}

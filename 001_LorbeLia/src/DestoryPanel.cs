/*
 * Each time it is enabled, rebuilds a grid with one labelled item per PoolService.DestroyCount
 * entry, showing the key and its count and ordered from lowest to highest count.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class DestoryPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private StretchGridLayout grid;

    public void OnEnable()
    {
        var dict = PoolService.DestroyCount;
        var list = dict.ToList();

        list.Sort(SortByValue);

        // Clearing first keeps repeated enables from stacking duplicate rows.
        grid.DestroyItems();

        foreach (var item in list)
        {
            var go = grid.CreateItem(prefab);
            var label = go.GetComponentInChildren<UILabel>();

            label.text = item.Key + " (" + item.Value + ")";
        }

        grid.Reposition();
    }

    private int SortByValue(KeyValuePair<string, int> x, KeyValuePair<string, int> y)
    {
        return x.Value.CompareTo(y.Value);
    }
}

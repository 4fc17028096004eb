/*
 * Places child objects in a grid of fixed-size cells, filling rows (horizontal) or columns
 * (vertical) and wrapping after maxPerLine entries. Items holds the children in placement order.
 * CreateItem appends to it, Reposition computes positions from it, and DestroyItems empties it.
 * When centered and horizontal, the first cell is offset so the whole block is centred on the
 * object. After placing items it refreshes the scrollbars of any enclosing UIScrollView, and in
 * the editor it previews the layout when selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Grid Layout")]
public class GridLayout : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement;
    /// <summary>
    /// Zero or less means no wrapping, so all items go on a single line.
    /// </summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    public bool centered;
    public bool sorted;

    [SerializeField]
    private List<GameObject> items = new List<GameObject>();

    /// <summary>
    /// When zero or more, this fixes the item count used for centring and for the editor preview,
    /// instead of the real list size.
    /// </summary>
    [SerializeField]
    private int maxItems = -1;

    public List<GameObject> Items
    {
        get
        {
            return items;
        }
    }

    public void Start()
    {
        this.Reposition();
    }

    public static int SortByName(GameObject a, GameObject b)
    {
        return string.Compare(a.name, b.name);
    }

    /// <summary>
    /// Hidden items (when hideInactive is set) are skipped without taking a cell, so the visible
    /// ones close up. Null entries that pass the check still use up a cell. For example, with
    /// maxPerLine 3 and 200-unit cells, the fourth visible item lands at x 0, y 1, which is local
    /// (0, -200) when horizontal and (200, 0) when vertical.
    /// </summary>
    public void Reposition()
    {
        int x = 0;
        int y = 0;

        Vector3 startingPosition = CalculateStartingPosition(maxItems >= 0 ? maxItems : this.items.Count);
        if (sorted)
        {
            items.Sort(SortByName);
        }

        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = items[i];
            if (!hideInactive || NGUITools.GetActive(go))
            {
                if (go != null)
                {
                    // The item's existing z is kept so depth ordering set elsewhere is not lost
                    // when it is moved.
                    float depth = go.transform.localPosition.z;

                    go.transform.localPosition = startingPosition +
                                                 (this.arrangement == Arrangement.Horizontal
                                                      ? new Vector3(this.cellWidth * x, -this.cellHeight * y, depth)
                                                      : new Vector3(this.cellWidth * y, -this.cellHeight * x, depth));
                }

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }

        UIScrollView draggablePanel = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (draggablePanel != null)
        {
            draggablePanel.UpdateScrollbars(true);
        }
    }

    /// <summary>
    /// Each item goes through PoolService.Destroy before the list is cleared, so the grid never
    /// holds references to destroyed objects.
    /// </summary>
    public void DestroyItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            PoolService.Destroy(item.gameObject);
        }

        items.Clear();
    }

    /// <summary>
    /// Only a centred horizontal layout gets an offset. Vertical or non-centred layouts start at
    /// the origin. For example, count 7, maxPerLine 3 and 200-unit cells give 3 columns and
    /// ceil(7/3) = 3 rows, so the bounds are 600 by 600 and the first cell centre is at (-200,
    /// 200).
    /// </summary>
    private Vector3 CalculateStartingPosition(int count)
    {
        if (centered)
        {
            int columns = count > this.maxPerLine && this.maxPerLine != 0 ? this.maxPerLine : count;
            int rows = (this.maxPerLine > 0) ? Mathf.CeilToInt((float)count / (float)this.maxPerLine) : 1;

            float boundsWidth = columns > 0 ? (columns * cellWidth) : cellWidth;
            float boundsHeight = rows > 0 ? (rows * cellHeight) : cellHeight;

            if (this.arrangement == Arrangement.Horizontal)
            {
                return new Vector3((cellWidth / 2f) + (-boundsWidth / 2f), (-cellHeight / 2f) + (boundsHeight / 2f));
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// If there are real items, selecting the object in the editor moves them live. Otherwise it
    /// draws wire boxes for maxItems cells, or 15 cells when maxItems is negative.
    /// </summary>
    public void OnDrawGizmosSelected()
    {
        if (items.Count > 0)
        {
            Reposition();
        }
        else
        {
            Gizmos.matrix = this.transform.localToWorldMatrix;
			
            int x = 0;
            int y = 0;

            int count = maxItems >= 0 ? maxItems : 15;
            Vector3 pos = CalculateStartingPosition(count);
            for (int i = 0; i < count; i++)
            {
                Gizmos.DrawWireCube(pos + (this.arrangement == Arrangement.Horizontal
                                               ? new Vector3(this.cellWidth * x, -this.cellHeight * y)
                                               : new Vector3(this.cellWidth * y, -this.cellHeight * x)),
                                    new Vector3(this.cellWidth, this.cellHeight));

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }
    }

    /// <summary>
    /// The new child is added to the list but not placed, so callers must call Reposition to
    /// position it.
    /// </summary>
    public GameObject CreateItem(GameObject prefab)
    {
        GameObject gameObject = NGUITools.AddChild(this.gameObject, prefab);
        this.items.Add(gameObject);
        return gameObject;
    }
}

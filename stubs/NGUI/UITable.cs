// Stand-in for the UI library: places its active children in rows and columns sized by their widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	/// <summary>Children in a row before the next one starts; 0 is one row.</summary>
	public int columns;
	public Vector2 padding = Vector2.zero;
	public bool hideInactive = true;

	protected virtual void Start()
	{
		Reposition();
	}

	/// <summary>Each column is as wide as its widest child and each row as tall as its tallest; cells grow right and down.</summary>
	public void Reposition()
	{
		var children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!hideInactive || NGUITools.GetActive(child.gameObject)) children.Add(child);
		}
		int cols = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + cols - 1) / cols;
		var bounds = new Bounds[children.Count];
		var widths = new float[cols];
		var heights = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(children[i], true);
			widths[i % cols] = Mathf.Max(widths[i % cols], bounds[i].size.x);
			heights[i / cols] = Mathf.Max(heights[i / cols], bounds[i].size.y);
		}
		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < children.Count; c++)
			{
				int i = r * cols + c;
				Bounds b = bounds[i];
				Transform child = children[i];
				// The child's left top edge goes to the cell's left top corner.
				child.localPosition = new Vector3(x + padding.x - b.min.x, y - padding.y - b.max.y, child.localPosition.z);
				x += widths[c] + padding.x * 2f;
			}
			y -= heights[r] + padding.y * 2f;
		}
	}
}

/*
 * Editor preview of a grid. On every gizmo draw it sets the layout's cell size, destroys the
 * existing items and creates Count fresh prefab instances, so the grid always matches the
 * inspector values.
 */
using UnityEngine;

public class PrefabGrid : MonoBehaviour 
{
	[SerializeField] private GameObject prefab;
	[SerializeField] private int         count;
	[SerializeField] private Vector2     size;
	[SerializeField] private StretchGridLayout grid;

	public GameObject Prefab
	{
		get { return prefab; }
		set { prefab = value; }
	}

	public int Count
	{
		get { return count; }
		set { count = value; }
	}

	public Vector2 Size
	{
		get { return size; }
		set { size = value; }
	}

	public StretchGridLayout Grid
	{
		get { return grid; }
		set { grid = value; }
	}

	public void OnDrawGizmos()
	{
		if (grid != null)
		{
			grid.CellSize = size;

			grid.DestroyItemsImmediate();
			for (int i = 0; i < Count; i++)
			{
				grid.CreateItem(prefab);
			}
		}
	}
}

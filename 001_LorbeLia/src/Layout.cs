using System;
using UnityEngine;

/// <summary>
/// Maps between the screen, the world and the stage's grid through the main camera, and keeps the
/// on-screen size of a grid cell (IconSize) that the GUI scales its icons to.
/// </summary>
public class Layout : Singleton<Layout>
{
	public event Action LayoutChanged;

	private Grid gridSize = new Grid(10, 6);

	private float iconSize = 100f;

	/// <summary>
	/// Size in pixels of one grid cell on screen.
	/// </summary>
	public float IconSize
	{
		get { return iconSize; }
	}

	public Grid GridSize
	{
		get { return gridSize; }
		set
		{
			gridSize = value;
			UpdateGridLayout();
		}
	}

	/// <summary>
	/// The stage's field when there is one, so the mapping follows its scrolling.
	/// </summary>
	private GridField Field
	{
		get
		{
			if (PausableSingleton<Stage>.HasInstance() && PausableSingleton<Stage>.Instance.Field != null)
			{
				return PausableSingleton<Stage>.Instance.Field;
			}
			return new GridField(gridSize);
		}
	}

	public void Start()
	{
		if (Singleton<ScreenSize>.HasInstance())
		{
			Singleton<ScreenSize>.Instance.SizeChanged += size => UpdateGridLayout();
		}
		UpdateGridLayout();
	}

	public void UpdateGridLayout()
	{
		Camera camera = Camera.main;
		if (camera != null)
		{
			GridField field = Field;
			Vector3 first = camera.WorldToScreenPoint(field.ToWorld(new Grid(0, 0)));
			Vector3 second = camera.WorldToScreenPoint(field.ToWorld(new Grid(1, 0)));
			float size = Mathf.Abs(second.x - first.x);
			if (size > 0f)
			{
				iconSize = size;
			}
		}
		if (LayoutChanged != null)
		{
			LayoutChanged();
		}
	}

	public Vector2 MouseToWorld()
	{
		return Camera.main.ScreenToWorldPoint(Input.mousePosition);
	}

	public Grid MouseToGrid()
	{
		return Field.ToGrid(MouseToWorld());
	}

	public bool ContainsMouse()
	{
		return Field.Contains(MouseToGrid());
	}

	public Vector2 GridToScreen(Grid grid)
	{
		return Camera.main.WorldToScreenPoint(Field.ToWorld(grid));
	}
}

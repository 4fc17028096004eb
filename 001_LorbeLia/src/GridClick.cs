using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns NGUI press and hover events on the board into grid events, and treats touches outside the
/// board as background.
/// </summary>
public class GridClick : Singleton<GridClick>
{
	/// <summary>
	/// Grid events fire only in these PlayFSM states.
	/// </summary>
	public static List<string> InputStateNames = new List<string>()
      {
          "Play",
          "Ending"
      };
	public static event Action<Grid, int> GridPressed;
	public static event Action<Grid, int> GridReleased;
	public static event Action<Grid> GridDragged;
	public static event Action<Grid> GridHover;
	public static event Action BackgroundPressed;
	public static event Action BackgroundReleased;

	private bool pressing;
	/// <summary>
	/// (-1,-1) marks no active drag; it differs from any real cell, so the first move always
	/// counts.
	/// </summary>
	private Grid lastDrag = new Grid(-1, -1);

	void Update()
	{
		// If no drag is taking place, return immediately.
		if (!pressing)
			return;

		// Calculate current grid position.
		Grid grid = Singleton<Layout>.Instance.MouseToGrid();

		// Only continue if current position is different from latest processed position.
		if (grid.Equals(lastDrag))
			return;

		// Store this as the last processed position.
		lastDrag = grid;

		// Notify about processed drag
		if (GridDragged != null)
			GridDragged(grid);
	}

	public void OnHover(bool isDown)
	{
		if (GridHover != null)
		{
			var grid = Singleton<Layout>.Instance.MouseToGrid();
			GridHover(grid);
		}
	}

	private void OnPress(bool isDown)
	{
		// Clear drag status; only an accepted press on the board starts a drag
		pressing = false;
		
		// Check conditions
		if (!GameObject.activeInHierarchy ||
				!enabled ||
				!InputStateNames.Contains(Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentState.Name))
			return;

		if (Singleton<Layout>.Instance.ContainsMouse())
		{
			// Calculate grid position. ContainsMouse() should cause a valid grid position.
			var grid = Singleton<Layout>.Instance.MouseToGrid();

			// If pressed, fix a starting point for the drag.
			if (isDown)
			{
				pressing = true;
				lastDrag = grid;

				if (GridPressed != null)
					GridPressed(grid, UICamera.currentTouchID);
			}
			else
			{
				// Resetting means the next press starts a new drag.
				lastDrag = new Grid(-1, -1);

				if (GridReleased != null)
					GridReleased(grid, UICamera.currentTouchID);
			}
		}
		else
		{
			// Background events do not change lastDrag.
			if (isDown)
			{
				// Background was pressed
				if (BackgroundPressed != null)
					BackgroundPressed();
			}
			else
			{
				// Background was released
				if (BackgroundReleased != null)
					BackgroundReleased();
			}
		}
	}
}

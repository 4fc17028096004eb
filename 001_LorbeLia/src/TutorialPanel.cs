using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets scripted levels hide, show and highlight GUI elements, limit where the player may act on
/// the grid, and point at a pickable. Element visibility is static, so elements can ask before the
/// panel exists; an element never changed is visible.
/// </summary>
public class TutorialPanel : Singleton<TutorialPanel>
{
	public static event Action<GUIElementId, GUIElementVisibility> GUIElementVisibilityChangedEvent;

	private static readonly Dictionary<GUIElementId, GUIElementVisibility> visibilities = new Dictionary<GUIElementId, GUIElementVisibility>();

	private bool blocked;

	private Grid? interactionArea;

	public static bool IsGUIElementVisible(GUIElementId id)
	{
		return GetVisibility(id) != GUIElementVisibility.Hidden;
	}

	public static bool IsGUIElementHighlighted(GUIElementId id)
	{
		return GetVisibility(id) == GUIElementVisibility.Highlighted;
	}

	public static void ShowGUIElement(GUIElementId id)
	{
		SetVisibility(id, GUIElementVisibility.Visible);
	}

	public static void HideGUIElement(GUIElementId id)
	{
		SetVisibility(id, GUIElementVisibility.Hidden);
	}

	public void HighlightGUIElement(GUIElementId id)
	{
		SetVisibility(id, GUIElementVisibility.Highlighted);
	}

	public void ShowAllGUIElements()
	{
		foreach (GUIElementId id in new List<GUIElementId>(visibilities.Keys))
		{
			ShowGUIElement(id);
		}
	}

	/// <summary>
	/// Removes what the panel shows on the grid.
	/// </summary>
	public void Clear()
	{
		HidePickable();
		HideInteractionArea();
	}

	public bool InteractionAllowed()
	{
		return !blocked;
	}

	public bool InInteractionArea(Grid grid)
	{
		return !blocked && (interactionArea == null || interactionArea.Value.Equals(grid));
	}

	public void BlockInteractionArea()
	{
		blocked = true;
	}

	/// <summary>
	/// Limits interaction to the grid and points the tutorial marker at it.
	/// </summary>
	public void ShowGridMarker(Grid grid, bool validTarget)
	{
		blocked = false;
		interactionArea = grid;
		Singleton<TutorialTargetingMarker>.Instance.PointAt(grid, validTarget);
	}

	public void HideInteractionArea()
	{
		blocked = false;
		interactionArea = null;
		Singleton<TutorialTargetingMarker>.Instance.Hide();
	}

	public void ShowPickable(Pickable pickable)
	{
		Singleton<PickableTargetingMarker>.Instance.PointAt(pickable.Grid, true);
	}

	public void HidePickable()
	{
		Singleton<PickableTargetingMarker>.Instance.Hide();
	}

	private static GUIElementVisibility GetVisibility(GUIElementId id)
	{
		return visibilities.TryGetValue(id, GUIElementVisibility.Visible);
	}

	private static void SetVisibility(GUIElementId id, GUIElementVisibility visibility)
	{
		if (GetVisibility(id) == visibility)
		{
			return;
		}
		visibilities[id] = visibility;
		if (GUIElementVisibilityChangedEvent != null)
		{
			GUIElementVisibilityChangedEvent(id, visibility);
		}
	}
}

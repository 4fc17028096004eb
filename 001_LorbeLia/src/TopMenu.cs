/*
 * Repositions its grids when enabled or disabled, and coordinates the card selection panel with
 * camera pans in the level preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class TopMenu : MonoBehaviour
{
    [SerializeField]
    private List<StretchGridLayout> grids;

	public void OnEnable()
    {
        UpdateLayout();
        
        if (PausableSingleton<CameraEffect>.HasInstance())
        {
            // DoneMoving runs each time a camera move ends.
            PausableSingleton<CameraEffect>.Instance.DoneMoving += DoneMoving;
        }
	}

	private void DoneMoving(Vector3 toPos)
	{
        // After any move that ends on the spawn area, the card selection panel is shown again.
        if (PausableSingleton<CameraEffect>.Instance.IsShowSpawnArea)
        {
            if (Singleton<CardSelectionPanel>.HasInstance())
            {
                Singleton<CardSelectionPanel>.Instance.Toggle(true);
            }
            else
            {
                Log.WarnNullRef("GUI", "CardSelectionPanel.Instance", this);
            }
        }
	}

	public void OnDisable()
    {
        foreach (var grid in grids)
        {
            grid.Reposition();
        }
    }

    private void UpdateLayout()
    {
        for(int i = 0; i < grids.Count; i++)
        {
            StretchGridLayout grid = grids[i];
            grid.Reposition();
        }
    }

    public void OnCardPreviewToggle()
    {
        Singleton<CardSelectionPanel>.Instance.OnToggleCardPreview();
    }

    public void OnLevelPreviewToggle()
    {
      // Does nothing unless the camera is showing the goal, play or spawn area. From the spawn
      // area, it hides the card panel and pans to the play area. From either of the other two, it
      // pans to the spawn area, where DoneMoving reopens the panel.
      if (PausableSingleton<CameraEffect>.Instance.IsShowGoalArea || 
         PausableSingleton<CameraEffect>.Instance.IsShowPlayArea || 
         PausableSingleton<CameraEffect>.Instance.IsShowSpawnArea)

      {
            if (PausableSingleton<CameraEffect>.Instance.IsShowSpawnArea)
            {
                Singleton<CardSelectionPanel>.Instance.Toggle(false);
                PausableSingleton<CameraEffect>.Instance.ShowPlayArea(Constants.Instance.LevelPreviewPanSpeed);
            }
            else
            {
                PausableSingleton<CameraEffect>.Instance.ShowSpawnArea(Constants.Instance.LevelPreviewPanSpeed);
            }
      }
    }
}

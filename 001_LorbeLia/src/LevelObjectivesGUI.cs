/*
 * Rebuilds the objectives list. It clears the grid and creates one item per objective from the
 * prefab. Each item's label is coloured by the stage's current state for that objective (failed,
 * completed or default), and its description is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelObjectivesGUI
{
	[SerializeField]
	private StretchGridLayout grid;
	[SerializeField]
	private GameObject objectivePrefab;
	[SerializeField]
	[Color]
	private Color completedColor;
	[Color]
	[SerializeField]
	private Color failedColor;
	[SerializeField]
	[Color]
	private Color defaultColor;
	public void UpdateLayout(List<ObjectiveDesc> objectives)
	{
		this.grid.DestroyItems();
		// A null list leaves the grid empty and skips Reposition.
		if (objectives != null)
		{
			for (int i = 0; i < objectives.Count; i++)
			{
				ObjectiveDesc objectiveDesc = objectives[i];
				GameObject gameObject = this.grid.CreateItem(this.objectivePrefab);
				UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
				// Items without a label are still created but stay blank.
				if (!(componentInChildren == null))
				{
					switch (Stage.Instance.CurrentObjectiveState(objectiveDesc))
					{
					case ObjectiveState.Failure:
						componentInChildren.color = this.failedColor;
						break;
					case ObjectiveState.Success:
						componentInChildren.color = this.completedColor;
						break;
					// Any state other than Failure or Success takes the default colour.
					default:
						componentInChildren.color = this.defaultColor;
						break;
					}
					componentInChildren.text = objectiveDesc.DescriptionLoc;
				}
			}
			this.grid.Reposition();
		}
	}
}

/*
 * Shows collected food as a formatted label rather than a bar. When the level stats report a new
 * total, and on UpdateLayout, it builds four format values (colour, count, colour, goal) and hands
 * them to the label. PausableUpdate does nothing, so the label changes only on those calls.
 */
using System;
using UnityEngine;

[Serializable]
public class FoodProgressbarState : ProgressbarState
{
	[SerializeField]
	private ObjectFormatLabel foodLabel;

	[SerializeField]
	private Color firstFoodColor = Color.white;

	[SerializeField]
	private Color secondFoodColor = Color.blue;

	[SerializeField]
	private Color completedColor = Color.green;

	public override void Start()
	{
		base.Start();
		LevelStats.CollectedFoodChanged -= this.OnFoodChanged;
		LevelStats.CollectedFoodChanged += this.OnFoodChanged;
	}

	public override void PausableUpdate()
	{
	}

	private void OnFoodChanged(int collectedFood)
	{
		if (this.foodLabel == null)
		{
			LevelStats.CollectedFoodChanged -= this.OnFoodChanged;
			return;
		}
		if (base.IsContentActive)
		{
			// The shown count is capped at the goal. With a goal of 10 and 12 collected, 10 is
			// shown and the completed colour applies.
			int shownFood = Mathf.Min(PausableSingleton<Stage>.Instance.Level.WinResourcesAmount, collectedFood);
			int winResourcesAmount = PausableSingleton<Stage>.Instance.Level.WinResourcesAmount;
			object[] formatValues = new object[]
			{
				this.firstFoodColor.ToNGUIHex(),
				shownFood,
				this.secondFoodColor.ToNGUIHex(),
				winResourcesAmount
			};
			// Once the goal is reached, both colour slots take the completed colour.
			if (shownFood == winResourcesAmount)
			{
				string completedColorHex = this.completedColor.ToNGUIHex();
				formatValues[0] = completedColorHex;
				formatValues[2] = completedColorHex;
			}
			this.foodLabel.Value = formatValues;
			this.foodLabel.UpdateLayout();
		}
	}

	protected override void UpdateLayout()
	{
		this.OnFoodChanged(Singleton<LevelStats>.Instance.CollectedFood);
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts food, gold, mystery and card pickables on the stage, generates the level's food and the
/// horde round's mystery over time, and picks them up under the player's finger.
/// </summary>
public class PickableService : Singleton<PickableService>
{
	/// <summary>
	/// Fires when a card drops; the card is the player's from then on.
	/// </summary>
	public static event Action<CardReward> CardRewardAdded;

	public Pickable AddPickable(Grid grid, PickableDesc pickableDesc)
	{
		Pickable pickable = PausableSingleton<Stage>.Instance.CreatePickable(grid, pickableDesc);
		pickable.Initialize();
		Singleton<LevelStats>.Instance.PickableAdded(pickable);
		return pickable;
	}

	/// <summary>
	/// Adds the pickable on a random cell between min and max, both included.
	/// </summary>
	public Pickable AddFoodRandom(Grid min, Grid max, PickableDesc pickableDesc)
	{
		Grid grid = new Grid(UnityEngine.Random.Range(min.x, max.x + 1), UnityEngine.Random.Range(min.y, max.y + 1));
		return AddPickable(grid, pickableDesc);
	}

	public void RemovePickable(Pickable pickable)
	{
		PausableSingleton<Stage>.Instance.DestroyPickable(pickable);
	}

	/// <summary>
	/// Drops a card drawn by weight from the entries as a card pickable.
	/// </summary>
	public Pickable CreateCard(Grid grid, List<CardWeightEntry> entries)
	{
		CardWeightEntry entry = WeightedEntry.FindRandomEntry(entries, null);
		if (entry == null)
		{
			return null;
		}
		Pickable pickable = AddPickable(grid, PickableRegistry.PickableCard);
		PickableReward reward = pickable.GetComponent<PickableReward>();
		reward.Card = new CardReward { Card = entry.Card };
		reward.CreatePickupGUI();
		if (CardRewardAdded != null)
		{
			CardRewardAdded(reward.Card);
		}
		return pickable;
	}

	/// <summary>
	/// After the level's initial delay, adds a food pickable on the field every generation tick.
	/// </summary>
	public IEnumerator GenerateFood(LevelDesc level)
	{
		if (level.FoodGenerationTick <= 0)
		{
			yield break;
		}
		Stage stage = PausableSingleton<Stage>.Instance;
		yield return stage.WaitForSeconds(level.InitialFoodGenerationDelay);
		while (true)
		{
			AddPickableOnField(Constants.Instance.PickableFood);
			yield return stage.WaitForSeconds(level.FoodGenerationTick);
		}
	}

	/// <summary>
	/// When the horde round has a mystery drop table, adds one mystery pickable on the field at a
	/// random time of the round.
	/// </summary>
	public IEnumerator GenerateMystery(LevelDesc level, int round)
	{
		EndlessLevelDesc endlessLevel = level.Stage.EndlessLevel;
		if (endlessLevel == null || endlessLevel.GetDropTableForRound(round) == null)
		{
			yield break;
		}
		Stage stage = PausableSingleton<Stage>.Instance;
		yield return stage.WaitForSeconds(UnityEngine.Random.Range(0f, stage.SpawnLevel.TotalDuration));
		AddPickableOnField(PickableRegistry.PickableMystery);
	}

	/// <summary>
	/// Picks up the pickables around the position; true if one was picked up.
	/// </summary>
	public bool PickupOnPress(Vector2 position)
	{
		bool picked = false;
		List<Pickable> pickables = PausableSingleton<Stage>.Instance.Registry.GetPickables(position, Constants.Instance.PickablePickupRadius);
		for (int i = 0; i < pickables.Count; i++)
		{
			if (pickables[i].PickUp())
			{
				Singleton<PickupEffects>.Instance.PlayPickupEffect(pickables[i]);
				picked = true;
			}
		}
		return picked;
	}

	public void PickupOnDown(Vector2 position)
	{
		PickupOnPress(position);
	}

	/// <summary>
	/// The first column is left free, as pickables do not fly there either.
	/// </summary>
	private void AddPickableOnField(PickableDesc pickableDesc)
	{
		GridField field = PausableSingleton<Stage>.Instance.Field;
		AddFoodRandom(field.Min + new Grid(1, 0), field.Max, pickableDesc);
	}
}

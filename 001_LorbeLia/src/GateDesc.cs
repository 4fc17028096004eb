using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

/// <summary>
/// A gate on the campaign map. It is revealed (unlocked) once the player owns a card that unlocks
/// it, and opened with enough stars or by paying gold; opening grants Rewards, whose stages stay
/// unlocked in the save, so the gate counts as open from then on.
/// </summary>
[Serializable]
public class GateDesc : Desc
{
	[SerializeField]
	private Reward rewards = new Reward();

	[SerializeField]
	private string sprite;

	[SerializeField]
	private int starCost;

	[SerializeField]
	private int goldCost;

	public Reward Rewards
	{
		get { return rewards; }
		set { rewards = value; }
	}

	/// <summary>
	/// Name of the gate's picture under GateTextures.
	/// </summary>
	public string Sprite
	{
		get { return sprite; }
		set { sprite = value; }
	}

	/// <summary>
	/// Stars the player must have earned; they are not spent.
	/// </summary>
	public int StarCost
	{
		get { return starCost; }
		set { starCost = value; }
	}

	public int GoldCost
	{
		get { return goldCost; }
		set { goldCost = value; }
	}

	/// <summary>
	/// True once a card whose unlock names this gate is in the active account's cards.
	/// </summary>
	public bool IsUnlocked
	{
		get
		{
			List<CardData> cards = GameProgress.Cards;
			return cards != null && cards.Exists(data =>
			{
				CardDesc card = CardRegistry.FindByName(data.CardDescName);
				return card != null && card.Gate == this;
			});
		}
	}

	/// <summary>
	/// True when every stage of the rewards is unlocked; a gate that rewards no stage never counts
	/// as open.
	/// </summary>
	public bool IsOpen
	{
		get
		{
			return Rewards != null && Rewards.HasStages &&
			       Rewards.Stages.TrueForAll(stage => Singleton<GameProgress>.Instance.IsStageUnlocked(stage));
		}
	}

	/// <summary>
	/// Stars still missing, 0 when enough are earned. For example StarCost 30 with 26 stars earned
	/// gives 4.
	/// </summary>
	public int StarsRequired
	{
		get { return Mathf.Max(0, StarCost - GameProgress.ComputeStarsReceived); }
	}

	public bool HasEnoughStars
	{
		get { return StarsRequired == 0; }
	}

	public bool HasEnoughGold
	{
		get { return Singleton<GameProgress>.Instance.Gold.Value >= GoldCost; }
	}

	/// <summary>
	/// Grants the rewards; the caller pays any gold first.
	/// </summary>
	public void Open()
	{
		Rewards.Unlock();
	}
}

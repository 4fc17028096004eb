/*
 * Claims promo codes from the REST backend. UnlockPromoCode sets the busy flag and starts a GET
 * coroutine. The callback applies the rewards in the response, raises Success or Error, and then
 * clears the busy flag. Each change to the flag is broadcast through IsBusyChanged.
 */
using System;
using TrollsModel;
using UnityEngine;

public class PromoCodeService : ServiceSingleton<PromoCodeService>
{
	#region Membres

	public event Action<bool>     IsBusyChanged;
	public event Action<string>   Error;
	public event Action<PromoCodeResponse> Success;

	[NonSerialized]
	private bool isBusy;

	#endregion

	#region Propriétés

	public bool IsBusy
	{
		get { return isBusy; }
		// Every assignment fires IsBusyChanged, even when the value is unchanged.
		set
		{
			isBusy = value;
			if (IsBusyChanged != null)
			{
				IsBusyChanged(value);
			}
		}
	}

	#endregion

	#region API

	public void UnlockPromoCode(string value)
	{
		IsBusy = true;
		
		StartCoroutine(RestTools.Get<PromoCodeResponse>("ClaimCode?Code=" + value, PromoCodeReceived));
	}

	#endregion

	#region Event Handlers

	private void PromoCodeReceived(string error, PromoCodeResponse response)
	{
		// Success needs both an empty error text and a parsed response. Otherwise Error receives
		// the error string, which may be empty or null.
		if (string.IsNullOrEmpty(error) && response != null)
		{
			Unlock(response);

			if (Success != null)
			{
				Success(response);
			}
		}
		else
		{
			if (Error != null)
			{
				Error(error);
			}
		}

		// The flag is reset on both paths, so listeners can re-enable their input.
		IsBusy = false;
	}

	private void Unlock(PromoCodeResponse response)
	{
		UnlockPremium(response);
		UnlockGold(response);
		UnlockCards(response);
		UnlockShopItems(response);
		UnlockStages(response);
	}

	private void UnlockPremium(PromoCodeResponse response)
	{
		if (response.Premium)
		{
			GameProgress.IsPremium = true;
			Singleton<GameProgress>.Instance.PremiumReset();
		}
	}

	/// <summary>
	/// Each Unlock method returns true only when the response carried that kind of reward.
	/// </summary>
	public bool UnlockGold(PromoCodeResponse response)
	{
		// Zero or negative gold amounts are ignored.
		if (response.Gold > 0)
		{
			Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentDelta(response.Gold, false);
			return true;
		}

		return false;
	}

	public bool UnlockStages(PromoCodeResponse response)
	{
		if (response.HasStages)
		{
			for (int i = 0; i < response.Stages.Count; i++)
			{
				string stageName = response.Stages[i];
				StageDesc desc   = StageRegistry.FindByName(stageName);

				Singleton<Campaign>.Instance.UnlockStage(desc);
			}

			// GameProgress is marked dirty once, after all stages are unlocked, not once per
			// stage.
			Singleton<GameProgress>.Instance.SetDirty();

			return true;
		}

		return false;
	}

	public bool UnlockShopItems(PromoCodeResponse response)
	{
		if (response.HasShopItems)
		{
			for (int i = 0; i < response.ShopItems.Count; i++)
			{
				string cardName = response.ShopItems[i];
				ShopItemDesc desc = ShopItemRegistry.FindByName(cardName);

				Singleton<ShopInventory>.Instance.AddShopItem(desc);
			}

			Singleton<GameProgress>.Instance.SetDirty();

			return true;
		}

		return false;
	}

	public bool UnlockCards(PromoCodeResponse response)
	{
		if (response.HasCards)
		{
			for (int i = 0; i < response.Cards.Count; i++)
			{
				string cardName = response.Cards[i];
				CardDesc desc   = CardRegistry.FindByName(cardName);
			
				Singleton<Deck>.Instance.AddCard(desc);
			}

			Singleton<GameProgress>.Instance.SetDirty();

			return true;
		}

		return false;
	}

	#endregion
}

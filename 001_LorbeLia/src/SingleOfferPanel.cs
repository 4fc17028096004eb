/*
 * Offer popup that sells one shop item taken from a ShopOfferDesc and closes itself when that
 * item's purchase succeeds. Start finishes the base start, then waits until ShopService exists and
 * is initialized. In the editor's "SingleOffer" scene it then shows the serialized offer for
 * testing.
 */
using System.Collections;
using UnityEngine;

public class SingleOfferPanel : ShopOfferPanel<SingleOfferPanel>
{
	[SerializeField]
	private PopupOfferShopItem popupOfferShopItem;
	[SerializeField]
	private StringLabel buyButton;

	private ShopItemDesc itemToSell;
	[SerializeField]
	private ShopOfferDesc offer;

	public PopupOfferShopItem PopupOfferShopItem
	{
		get { return popupOfferShopItem; }
		set { popupOfferShopItem = value; }
	}

	public override IEnumerator Start()
	{
		IEnumerator start = base.Start();
		// The base enumerator is stepped by hand, and each step becomes a one-frame wait whatever
		// value it yielded.
		while (start.MoveNext()) 
		{
			yield return null;
		}

		while(!Singleton<ShopService>.HasInstance() || !Singleton<ShopService>.Instance.IsInitialized)
		{
			yield return null;
		}

		if (Application.isEditor && Application.loadedLevelName == "SingleOffer")
		{
			UpdateLayout(offer);
		}
	}

	private void InstanceOnProductPurchaseSuccessful(Transaction transaction)
	{
		if (itemToSell != null && transaction.ProductIdentifier == itemToSell.ProductId.Value)
		{
			// Unsubscribes once the matching purchase arrives, so later purchases do not reach a
			// closed panel.
			Singleton<ShopService>.Instance.ProductPurchaseSuccessful -= InstanceOnProductPurchaseSuccessful;

			Close();
		}
	}

	protected override void UpdateLayout(ShopOfferDesc desc, System.TimeSpan timeSpan)
	{
		offer = desc;
		// Removing before adding leaves exactly one subscription however often UpdateLayout runs.
		Singleton<ShopService>.Instance.ProductPurchaseSuccessful -= InstanceOnProductPurchaseSuccessful;
		Singleton<ShopService>.Instance.ProductPurchaseSuccessful += InstanceOnProductPurchaseSuccessful;
		
		itemToSell = desc.FirstValidShopItem;
		popupOfferShopItem.UpdateLayout(itemToSell);
		buyButton.Value = desc.FirstValidShopItem.MoneyCostLoc;
	}
}

/*
 * Fills an offer popup from a shop item description and buys that item on request. UpdateLayout
 * remembers the description and writes its title, info, original price, sale price, image
 * description and sprite into whichever optional widgets are assigned. OnPurchase passes the
 * remembered description to the shop inventory.
 */
using JetBrains.Annotations;
using LorbeLia.CardPreview;
using UnityEngine;

public class PopupOfferShopItem : MonoBehaviour
{
	[CanBeNull]
	[SerializeField]
	private SpriteCharacterGUI spriteCharacterGUI;

	[CanBeNull]
	[SerializeField]
	private UILabel info;

	[CanBeNull]
	[SerializeField]
	private StringLabel oldPrice;

	[CanBeNull]
	[SerializeField]
	private StringLabel purchaseButton;

	[CanBeNull]
	[SerializeField]
	private UILabel imageDescription;

	[CanBeNull]
	[SerializeField]
	private UILabel title;

	public UILabel Info
	{
		get
		{
			return this.info;
		}
		set
		{
			this.info = value;
		}
	}

	public UILabel ImageDescription
	{
		get
		{
			return this.imageDescription;
		}
		set
		{
			this.imageDescription = value;
		}
	}

	public UILabel Title
	{
		get
		{
			return this.title;
		}
		set
		{
			this.title = value;
		}
	}

	public ShopItemDesc Current { get; set; }

	public void UpdateLayout([NotNull] ShopItemDesc desc)
	{
		// The description is stored before the null check, so after a null call Current is null.
		this.Current = desc;
		if (desc == null)
		{
			Log.ErrorNullRef("Offer", "ShopItemDesc", this);
			return;
		}
		if (this.Title != null)
		{
			this.Title.text = desc.TitleLoc;
		}
		if (this.Info != null)
		{
			this.Info.text = desc.InfoLoc;
		}
		if (this.oldPrice != null)
		{
			// The old price comes from the description's Original item, while the purchase button
			// shows this item's own cost.
			this.oldPrice.Value = desc.Original.MoneyCostLoc;
		}
		if (this.spriteCharacterGUI != null)
		{
			this.spriteCharacterGUI.ShowSprite(desc);
		}
		if (this.purchaseButton != null)
		{
			this.purchaseButton.Value = desc.MoneyCostLoc;
		}
		if (this.imageDescription != null)
		{
			this.imageDescription.text = desc.ImageDescriptionLoc;
		}
	}

	public void OnPurchase()
	{
		Singleton<ShopInventory>.Instance.PurchaseShopItem(this.Current);
	}
}

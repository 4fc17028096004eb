/*
 * On click, logs a shop-opening analytics event with this object's name as the source, then asks
 * the shop inventory to highlight and scroll to the assigned item.
 */
using JetBrains.Annotations;
using UnityEngine;

public class SelectShopItem : MonoBehaviour
{
	[SerializeField]
	private ShopItemDesc shopItemDesc;

	public ShopItemDesc ShopItemDesc
	{
		get
		{
			return this.shopItemDesc;
		}
		set
		{
			this.shopItemDesc = value;
		}
	}

	public void OnClick()
	{
		Analytics.LogEvent("OpenShop", "Source", base.name);
		Singleton<ShopInventory>.Instance.HighlightAndScroll(this, this.ShopItemDesc);
	}
}

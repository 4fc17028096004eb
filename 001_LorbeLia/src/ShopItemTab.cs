using UnityEngine;

/// <summary>
/// A tab of the shop, which a shop item is listed under: clicking it lists the items of its flags.
/// </summary>
public class ShopItemTab : MonoBehaviour
{
	[SerializeField] private ShopItemFlag flags;

	public ShopItemFlag Flags
	{
		get { return flags; }
	}

	public void OnClick()
	{
		Singleton<ShopInventory>.Instance.SelectTab(this);
	}
}

using UnityEngine;

/// <summary>
/// A tab of the shop, which a shop item is listed under.
/// </summary>
public class ShopItemTab : MonoBehaviour
{
}

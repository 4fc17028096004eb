/// <summary>
/// How a shop item is bought; None is never recorded as bought.
/// </summary>
public enum PurchaseType
{
	None,
	Consumable,
	NonConsumable
}

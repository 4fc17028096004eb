using UnityEngine;

/// <summary>
/// The food that flies to the food counter; like GoldPickup, it adds its amount to the shown value
/// when it arrives.
/// </summary>
public class FoodPickup : MonoBehaviour
{
	public int Amount { get; set; }

	public void OnDone()
	{
		// The food itself was added on pickup; only the apparent value catches up here.
		PausableSingleton<Stage>.Instance.Food.UpdateApparentValueDelta(Amount, false);
	}
}

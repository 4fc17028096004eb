/*
 * When OnDone is called, adds Amount to GameProgress's apparent gold value.
 */
using UnityEngine;

public class GoldPickup : MonoBehaviour
{
	public int Amount { get; set; }
	
	public void OnDone()
	{
		Singleton<GameProgress>.Instance.Gold.UpdateApparentValueDelta(Amount, false);
	}
}

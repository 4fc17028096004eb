/*
 * Handles a death: asphyxia gets a delayed FadeInOut added, while any other cause goes straight to
 * PoolService.Destroy.
 */
using UnityEngine;

public class DeathFade : MonoBehaviour {
	public float FadeDelay;
	
	public void OnDie (DeathArgs args)
	{
		if (args.Death == Death.Asphyxia) {
			// The delay is read from FadeDelay only once, when the death happens.
			gameObject.AddComponent<FadeInOut>().Delay = FadeDelay;
		} else {
			PoolService.Destroy(gameObject);
		}
	}
}

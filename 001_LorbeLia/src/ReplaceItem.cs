/*
 * When an item drops, spawns Prefab at the unit's position, attaches a FadeInOut with FadingLength
 * 0.5 and FadeIn left false, then destroys this object.
 */
using UnityEngine;

public class ReplaceItem : PausableCoroutineBehaviour
{
	public GameObject Prefab;

	void OnDropItem(Unit unit)
	{
		GameObject newItem = PoolService.Instantiate(Prefab) as GameObject;
		newItem.transform.position = unit.Position;
		FadeInOut fade = newItem.AddComponent<FadeInOut>();
		fade.FadingLength = 0.5f;

		PoolService.Destroy(GameObject);
	}
}

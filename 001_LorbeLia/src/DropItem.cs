using System.Collections;
using UnityEngine;

public class DropItem : PausableCoroutineBehaviour
{
	private const float Length = 0.2f;
	private const float Distance = 0.3f;

	private void OnDropItem(Unit unit)
	{
		StartPausableCoroutine(Drop());
	}

	private IEnumerator Drop()
	{
		// Detaching from the parent lets the item fall on its own.
		Transform.parent = null;
		float time = 0f;
		while (time < Length)
		{
			// Falls at 1.5 units per second for 0.2 s, about 0.3 units, which matches Distance.
			Transform.position += new Vector3(0f, -1f, 0f)*1.5f*Time.deltaTime;
			time += Time.deltaTime;
			yield return null;
		}

		PoolService.Destroy(GameObject);
	}
}

/*
 * Shows one of two random texture rows on its own material copy, shifting half a texture width
 * when hit points drop to 1 or below, and destroys the copy with the object.
 */
using UnityEngine;

public class LavaCrack : MonoBehaviour
{
	private Material lavaMaterial;
	private float yOffset;

	private void Awake()
	{
		lavaMaterial = GetComponent<Renderer>().material;
		yOffset = Random.value < 0.5f ? 0.0f : 0.5f;
	}

	private void OnDestroy()
	{
		PoolService.Destroy(lavaMaterial);
	}

	private void OnTileHitted(int hitPoints)
	{
		float xOffset = 0.0f;
		if (hitPoints >= 2)
		{
			xOffset = 0;
		}
		if (hitPoints <= 1)
		{
			xOffset = 0.5f;
		}
		lavaMaterial.mainTextureOffset = new Vector2(xOffset, yOffset);
	}
}

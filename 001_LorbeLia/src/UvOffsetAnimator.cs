/*
 * Scrolls the main texture offset by direction times scrollSpeed per second, using the renderer's
 * shared material, or a UITexture's material when no renderer material is found. The scale is set
 * on enable and when gizmos are drawn in the editor.
 */
using UnityEngine;

public class UvOffsetAnimator : MonoBehaviour
{
	private Material mat;
	public float scrollSpeed = 1.0f;
	public Vector2 direction = new Vector2(1.0f, 0.0f);

	public Vector2 scale = Vector2.one;

	public void OnEnable()
	{
		this.Initialize();
		if (mat != null)
		{
			mat.mainTextureScale = scale;
		}
	}

	void Initialize()
	{
		//see if we have a renderer
		Renderer renderer = GetComponent<Renderer>();
		if (renderer)
		{
			// sharedMaterial is used, so scrolling moves every object using that material and
			// makes no copy.
			mat = renderer.sharedMaterial;
		}
		if (mat == null)
		{
			UITexture tex = GetComponent<UITexture>();
			if (tex != null)
			{
				mat = tex.material;
			}
		}
	}
	// Update is called once per frame
	void Update()
	{
		// The material is looked up again each frame, so a material swap is picked up.
		this.Initialize();

		if (!mat)
		{
			return;
		}

		// For example, with direction (1, 0), scrollSpeed 1 and 60 frames per second, u grows by
		// about 0.0167 each frame.
		Vector2 delta = this.direction * this.scrollSpeed * Time.deltaTime;
		mat.mainTextureOffset += delta;
	}

	void OnDrawGizmos()
	{
		Initialize();
		mat.mainTextureScale = scale;
	}
}

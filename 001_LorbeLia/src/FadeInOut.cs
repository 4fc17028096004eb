/*
 * Fades the alpha of every child renderer material that has a _Color property, then either leaves
 * the object visible, returns it to a pool, or destroys it. Awake collects per-renderer material
 * copies and, for a fade-in, sets their alpha to zero first. OnEnable starts a coroutine that
 * waits Delay seconds and then lerps alpha over FadingLength. When the fade ends, a fade-in sets
 * alpha to exactly 1 and disables the component. A fade-out either pools the object, when pool is
 * set and Prefab is assigned, or destroys the material copies and the object. Pool resets alpha to
 * 1 so a reused object starts opaque.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeInOut : PausableCoroutineBehaviour
{
	public float FadingLength = 0.1f;
	public bool FadeIn;
	public float Delay;
	public GameObject Root;
	[SerializeField] private bool pool;
	[System.NonSerialized] private GameObject prefab;
	private Color cachedColor;

	private List<Material> materials = new List<Material>();

	public GameObject Prefab
	{
		get { return this.prefab; }
		set { this.prefab = value; }
	}

	public override void Awake()
	{
		base.Awake();		
		this.materials.Clear();
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			Renderer renderer = renderers[i];
			if (renderer == null)
			{
				Log.ErrorNullRef("Effect", "renderers["+i+"]", this);
				continue;
			}
						
			Material sharedMaterial = renderer.sharedMaterial;
			if (sharedMaterial == null)
			{
				Log.ErrorNullRef("Effect", "sharedMaterial", renderer);
				continue;
			}
			// sharedMaterial is checked before renderer.material is read, so a renderer without
			// _Color is skipped before Unity makes a per-renderer copy of its material.
			if( !sharedMaterial.HasProperty("_Color") )
				continue;
			
			Material material = renderer.material;
			if (material == null)
			{
				Log.ErrorNullRef("Effect", "material", renderer);
				continue;
			}

			// Only a fade-in starts transparent; a fade-out starts from whatever alpha the
			// material already has.
			if (this.FadeIn)
			{
				Color tempColor = material.color;
				tempColor.a = 0f;
				material.color = tempColor;
			}

			this.materials.Add(material);
		}
	}

	public void OnEnable()
	{
		StartPausableCoroutine(DoFadeOut());
	}

	IEnumerator DoFadeOut()
	{		
		float time = 0f;
		while (time < this.Delay)
		{
			time += Time.deltaTime;
			yield return null;
		}				

		time = 0f;		
		// The loop exits before time reaches FadingLength, so the last alpha set is not exactly
		// the end value. For example, with FadingLength 0.5 and time 0.25, a fade-in alpha is 0.5.
		while (time < this.FadingLength)
		{
			for (int i = 0; i < this.materials.Count; i++)
			{
				Material material = this.materials[i];
				if (material != null)
				{
					Color color = material.color;
					if (this.FadeIn)
						color.a = Mathf.Lerp(0f, 1f, time / this.FadingLength);
					else
						color.a = Mathf.Lerp(1f, 0f, time / this.FadingLength);
					material.color = color;
				}
			}
			time += Time.deltaTime;
			yield return null;
		}

		if (this.FadeIn)
		{
			for (int i = 0; i < this.materials.Count; i++)
			{
				Material material = this.materials[i];
				Color color = material.color;
				color.a = 1f;
				material.color = color;
			}
			// Re-enabling the component runs OnEnable and starts the fade again.
			this.enabled = false;
		}		
		else if (this.pool && Prefab != null)
		{		
			Pool();
		}
		else
		{
			for (int i = 0; i < this.materials.Count; i++)
			{
				Material material = this.materials[i];
				PoolService.Destroy(material);
			}
			// When Root is assigned, it is destroyed in place of this component's own GameObject.
			PoolService.Destroy(this.Root ? this.Root : this.GameObject);
		}
	}

	public void Pool()
	{
		PoolService.Put(this.Prefab, this.GameObject);
		for (int i = 0; i < materials.Count; i++)
		{
			Material material = materials[i];
			Color tempColor = material.color;
			tempColor.a = 1.0f;
			material.color = tempColor;
		}		
	}

	public void OnDestroy()
	{
		if (this.pool)
		{			
			Log.Error("Pool", ErrorCode.ItemDestroyed, "Pooled object was destroyed", "Pickable", this);
		}
	}
}

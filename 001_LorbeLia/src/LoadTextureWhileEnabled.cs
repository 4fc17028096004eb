/*
 * Loads a texture from Resources into a UITexture or a renderer material while the object is
 * enabled, and unloads it when the object is disabled or destroyed. A static count per
 * resourcePath is shared by all instances, so the asset is unloaded only when the last enabled
 * user of that path lets go.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unloads the texture when disabled to lower memory usage. Loads the texture when enabled.
/// </summary>
public class LoadTextureWhileEnabled : MonoBehaviour
{

    /// <summary>
	/// Top level resource folder is Resources.
	/// </summary>
	public string resourcePath;
	[SerializeField] UIStretch stretch;
	public string highresPathExtension = "_x2";
	public int maxLowresScreenSize = 1024;
	private bool forceLowres;
    [SerializeField] Rect uvRectangle = new Rect(0,0,1,1);

    private UITexture uiTexture;
	bool initialized;
	Material material;
	bool counted;

	/// <summary>
	/// Keyed by resourcePath, not the resolved path. For example, two instances on the same path
	/// bring the count to 2, and only the second UnloadTexture, which brings it to 0, unloads the
	/// texture.
	/// </summary>
	static Dictionary<string, int> resourcesLoaded = new Dictionary<string, int>();

	void Init()
	{
		if (this.stretch == null)
		{
			this.stretch = GetComponent<UIStretch>();
		}
		
		if (this.uiTexture == null)
		{
			this.uiTexture = GetComponent<UITexture>();
		}

		if (this.uiTexture == null)
		{
			var r = GetComponent<Renderer>();
			if (r != null)
			{
				this.material = r.material;
			}
		}
		this.initialized = true;
	}

	public void OnEnable()
	{
        if (!this.initialized)
        {
            Init();
        }

		if (this.uiTexture == null && this.material == null)
		{
			Log.WarnNullRef("Resources", "material", this);
			return;
		}

		// Handle different resolutions.
		string finalPath = resourcePath;
		// For example, with a maximum of 1024 a 1920x1080 screen tries resourcePath + "_x2" first,
		// while a 1024x768 screen goes straight to the base path.
		bool loadHighestResolution = !forceLowres && (Screen.height > maxLowresScreenSize || Screen.width > maxLowresScreenSize) 
			&& !string.IsNullOrEmpty(this.highresPathExtension);

		Texture loadedTexture = null;
		// Try to load highest resolution texture.
		if (loadHighestResolution)
		{
			finalPath = resourcePath + highresPathExtension;
			loadedTexture = Resources.Load(finalPath) as Texture;
		}

		// Load the low resolution texture
		if (loadedTexture == null)
		{
			finalPath = resourcePath;
			loadedTexture = Resources.Load(finalPath) as Texture;
		}

		// The count is raised even when no texture was found, so the matching UnloadTexture still
		// balances it.
		this.counted = true;
		if (resourcesLoaded.ContainsKey(resourcePath))
		{
			resourcesLoaded[resourcePath]++;
		}
		else
		{	
			resourcesLoaded.Add(resourcePath, 1);
		}
		

		if (loadedTexture != null)
		{
			if (this.uiTexture != null)
			{
				this.uiTexture.mainTexture = loadedTexture;
				this.uiTexture.uvRect = this.uvRectangle;
            }
			else
			{
				material.mainTexture = loadedTexture;
			}
		}
		else
		{
			Log.Error("Resources", ErrorCode.TextureNotFound, "Texture not found in resources on " + finalPath + ".", finalPath, gameObject);
		}
	}

	public void OnDisable()
	{
		UnloadTexture();
	}

	public void OnDestroy()
	{
		UnloadTexture();

		if (this.material != null)
		{
			PoolService.Destroy(this.material);
			this.material = null;
		}
	}

	void UnloadTexture()
	{
		// The counted flag keeps a disable followed by a destroy from decrementing twice for the
		// same enable.
		if (this.counted && resourcesLoaded.ContainsKey(resourcePath))
		{
			this.counted = false;
			resourcesLoaded[resourcePath]--;

			// Only the instance that brings the count to zero unloads, and it unloads the texture
			// held by its own target.
			if (resourcesLoaded[resourcePath] <= 0)
			{
				if (this.uiTexture != null)
				{
					if (this.uiTexture.mainTexture != null)
					{
						Resources.UnloadAsset(uiTexture.mainTexture);
					}

					this.uiTexture.mainTexture = null;
				}
				else if (this.material != null && this.material.mainTexture != null)
				{
					Resources.UnloadAsset(material.mainTexture);
					this.material.mainTexture = null;
				}
			}
		}
	}
}

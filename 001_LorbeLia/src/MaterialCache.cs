/*
 * Keeps one Material per texture name, built from the assigned Shader. Textures come from the HQ
 * folder when AtlasService.ShouldUseHD is true, else from LQ. An HQ miss falls back to LQ. The
 * dictionary is static, so it outlives instances, and ClearAll unloads every cached texture and
 * destroys every material.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaterialCache : Singleton<MaterialCache>
{
	private const string dirLQ = "Textures/LQ/";
	private const string dirHQ = "Textures/HQ/";

	public Shader Shader;
	
	private static Dictionary<string, Material> cache = new Dictionary<string, Material>();

	private string dir
	{
        get
		{
            if(AtlasService.ShouldUseHD)
            {
                return dirHQ;
            } else
            {
                return dirLQ;
            }
        }
	}

	public void ClearAll()
	{
		foreach(var pair in cache)
		{
			Resources.UnloadAsset(pair.Value.mainTexture);
			PoolService.Destroy(pair.Value);
		}

		cache.Clear();
	}

	public Material GetMaterial(string texName)
	{
		Material material = null;

		if (cache.TryGetValue(texName, out material) == false)
		{
			// With HD on, name "x" tries Textures/HQ/x and then Textures/LQ/x.
			Texture2D texture = Resources.Load(dir + texName) as Texture2D;
			if(!texture)
            {
                texture = Resources.Load(dirLQ + texName) as Texture2D;
            }

            // A missing texture is only logged. A material with no texture is still created and
            // cached, so later calls return it without loading again.
            if (!texture)
			{
				Log.ErrorNullRef("Textures", "No texture was found " + texName, GameObject);
			}

			material = new Material(Shader);
			material.mainTexture = texture;

			cache.Add(texName, material);
		}

		return material;
	}
}

/*
 * Service that caches prefabs by name from the Resources path Prefabs/. At service initialization
 * it loads the default unit prefabs one at a time, asynchronously, and sets IsCached once the last
 * load is done. GetPrefab loads synchronously on a miss. ClearAll empties the map and asks Unity
 * to unload unused assets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabCache : ServiceSingleton<PrefabCache>
{
	private const string Dir = "Prefabs/";

    [SerializeField]
    private List<UnitDesc> defaultCachedUnits;

    public bool IsCached { get; set; }

    private Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();

    protected override void InitializeService()
    {
        StartCoroutine(LoadDefaultCache());
    }

    IEnumerator LoadDefaultCache()
    {
        for(int i = 0; i < defaultCachedUnits.Count; ++i)
        {
            var defaultCachedUnit = defaultCachedUnits[i];
            // Each load is awaited before the next one starts, so the loads run one after another.
            yield return StartCoroutine(LoadPrefabAsyncIntoCache(defaultCachedUnit.PrefabName));
        }
        // Reached only after every default load has completed.
        IsCached = true;
    }

	public void ClearAll()
	{
		cache.Clear();
		Resources.UnloadUnusedAssets();
	}

	public GameObject GetPrefab(string prefabName)
	{
		GameObject prefab = null;

		if (cache.TryGetValue(prefabName, out prefab) == false)
		{
			// A missing prefab is cached as null, so later calls return null without retrying.
			prefab = Resources.Load(Dir + prefabName) as GameObject;

			cache.Add(prefabName, prefab);
		}

		return prefab;
	}

    public IEnumerator LoadPrefabAsyncIntoCache(string prefabName)
    {
        // The key is checked only before the wait, so an entry stored for the same name meanwhile
        // is replaced by the loaded asset.
        if (cache.ContainsKey(prefabName) == false)
        {
            ResourceRequest request = Resources.LoadAsync(Dir + prefabName);
            yield return request;
            cache[prefabName] = request.asset as GameObject;
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates and destroys objects for the game, counting each by name, and keeps pools of inactive
/// instances per prefab: Get takes one from the pool or instantiates it, Put deactivates it and
/// returns it to the pool of its prefab.
/// </summary>
public static class PoolService
{
	private static readonly Dictionary<Object, Stack<GameObject>> pools = new Dictionary<Object, Stack<GameObject>>();

	private static readonly SortedDictionary<string, int> instantiateCount = new SortedDictionary<string, int>();

	private static readonly SortedDictionary<string, int> destroyCount = new SortedDictionary<string, int>();

	public static SortedDictionary<string, int> InstantiateCount
	{
		get { return instantiateCount; }
	}

	public static SortedDictionary<string, int> DestroyCount
	{
		get { return destroyCount; }
	}

	public static Object Instantiate(Object original)
	{
		Count(instantiateCount, original);
		return Object.Instantiate(original);
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
	{
		Count(instantiateCount, original);
		return Object.Instantiate(original, position, rotation);
	}

	public static void Destroy(Object obj)
	{
		Destroy(obj, 0f);
	}

	public static void Destroy(Object obj, float delay)
	{
		// Destroying nothing is allowed, as callers tear down objects that may never have been made.
		if (obj == null)
		{
			return;
		}
		Count(destroyCount, obj);
		Object.Destroy(obj, delay);
	}

	public static GameObject Get(Object prefab, Transform parent)
	{
		GameObject instance = null;
		Stack<GameObject> pool;
		if (pools.TryGetValue(prefab, out pool))
		{
			// Instances destroyed while pooled (for example by a scene change) are skipped.
			while (instance == null && pool.Count > 0)
			{
				instance = pool.Pop();
			}
		}
		if (instance == null)
		{
			instance = (GameObject)Instantiate(prefab);
			instance.name = prefab.name;
		}
		instance.transform.parent = parent;
		instance.SetActive(true);
		return instance;
	}

	public static GameObject Get(Object prefab, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		GameObject instance = Get(prefab, parent);
		instance.transform.position = position;
		instance.transform.rotation = rotation;
		instance.transform.localScale = scale;
		return instance;
	}

	public static T Get<T>(Object prefab) where T : Component
	{
		return Get<T>(prefab, null);
	}

	public static T Get<T>(Object prefab, Transform parent) where T : Component
	{
		return Get(prefab, parent).GetComponent<T>();
	}

	public static T Get<T>(Object prefab, Transform parent, Vector3 position, Quaternion rotation, Vector3 scale) where T : Component
	{
		return Get(prefab, parent, position, rotation, scale).GetComponent<T>();
	}

	public static void Put(Object prefab, GameObject instance)
	{
		if (prefab == null || instance == null)
		{
			Log.ErrorNullRef("Pool", prefab == null ? "prefab" : "instance");
			return;
		}
		Stack<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new Stack<GameObject>();
			pools[prefab] = pool;
		}
		instance.SetActive(false);
		if (!pool.Contains(instance))
		{
			pool.Push(instance);
		}
	}

	private static void Count(SortedDictionary<string, int> counts, Object obj)
	{
		string name = obj != null ? obj.name : "null";
		counts[name] = counts.TryGetValue(name) + 1;
	}
}

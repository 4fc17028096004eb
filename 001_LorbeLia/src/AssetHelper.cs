using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the game objects of descriptors: pooled instances kept under one group object per prefab
/// folder, and unscripted copies of a unit that only show it (previews, dialogue portraits).
/// </summary>
public static class AssetHelper
{
	private static readonly Dictionary<string, Transform> groups = new Dictionary<string, Transform>();

	/// <summary>
	/// The scene object that pooled objects of one kind (such as "Tiles" or "Effects") are put under,
	/// made on first use and made again after a scene change destroyed it.
	/// </summary>
	public static Transform GetGroup(string name)
	{
		Transform group;
		if (!groups.TryGetValue(name, out group) || group == null)
		{
			group = new GameObject(name).transform;
			groups[name] = group;
		}
		return group;
	}

	/// <summary>
	/// A pooled instance of the descriptor's prefab under the group of its PrefabDir.
	/// </summary>
	public static GameObject GetFromPool(PrefabDesc desc)
	{
		return PoolService.Get(GetPrefab(desc), GetGroup(desc.PrefabDir));
	}

	public static GameObject GetFromPool(PrefabDesc desc, Vector2 position)
	{
		GameObject obj = GetFromPool(desc);
		obj.transform.position = position;
		return obj;
	}

	/// <summary>
	/// A copy of the descriptor's prefab turned to facing, with the scripts of its root removed so
	/// that it only shows the unit.
	/// </summary>
	public static GameObject InstantiateUnscripted(PrefabDesc desc, Facing facing, Vector2 position, Transform parent)
	{
		return InstantiateUnscripted(desc, facing, position, parent, true);
	}

	/// <summary>
	/// Replaces the model of a GUI character view with an unscripted copy of desc, drawn on the
	/// view's layer, with or without the unit's shadow.
	/// </summary>
	public static void InstantiateUnscriptedForGUI(PrefabDesc desc, Facing facing, CharacterGUI model, bool showShadow)
	{
		if (model.CharacterModel != null)
		{
			PoolService.Destroy(model.CharacterModel);
		}
		GameObject obj = InstantiateUnscripted(desc, facing, Vector2.zero, model.SizeTransform, showShadow);
		NGUITools.SetLayer(obj, model.gameObject.layer);
		model.CharacterModel = obj;
		model.CurrentPrefabDesc = desc;
	}

	private static GameObject InstantiateUnscripted(PrefabDesc desc, Facing facing, Vector2 position, Transform parent, bool showShadow)
	{
		GameObject obj = (GameObject)PoolService.Instantiate(GetPrefab(desc));
		Entity entity = obj.GetComponent<Entity>();
		if (entity != null)
		{
			entity.Facing = facing;
			if (entity.Shadow != null)
			{
				entity.Shadow.gameObject.SetActive(showShadow);
			}
		}
		foreach (MonoBehaviour script in obj.GetComponents<MonoBehaviour>())
		{
			PoolService.Destroy(script);
		}
		obj.transform.parent = parent;
		obj.transform.localPosition = position;
		return obj;
	}

	/// <summary>
	/// The descriptor's prefab; a descriptor that names its prefab by PrefabName gets it from the
	/// prefab cache and keeps it, so pooled copies go back to the pool they came from.
	/// </summary>
	private static GameObject GetPrefab(PrefabDesc desc)
	{
		if (desc.Prefab == null && !string.IsNullOrEmpty(desc.PrefabName))
		{
			desc.Prefab = Singleton<PrefabCache>.Instance.GetPrefab(desc.PrefabName);
		}
		return desc.Prefab;
	}
}

using Newtonsoft.Json;
using TrollsModel;
using UnityEngine;

/// <summary>
/// Holds the game rules (the upgrade and building tables). They are read on first use from the text
/// asset "Rules" in Resources, a JSON GameRules; Root stays null while that asset is missing.
/// </summary>
public static class Rules
{
	private const string ResourceName = "Rules";

	private static GameRules root;

	public static GameRules Root
	{
		get
		{
			if (root == null)
			{
				TextAsset asset = Resources.Load(ResourceName) as TextAsset;
				if (asset != null)
				{
					root = JsonConvert.DeserializeObject<GameRules>(asset.text);
				}
			}
			return root;
		}
	}
}

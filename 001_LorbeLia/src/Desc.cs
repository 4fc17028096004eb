using UnityEngine;

/// <summary>
/// Base of the game's data assets. Name is the asset's name, the key that registries look it up
/// by and that saves store; a deactivated asset is skipped where the game lists its kind.
/// </summary>
public class Desc : ScriptableObject
{
	[SerializeField]
	private bool deactivated;

	public string Name
	{
		get { return name; }
	}

	public bool Deactivated
	{
		get { return deactivated; }
		set { deactivated = value; }
	}
}

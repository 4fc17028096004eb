using UnityEngine;

/// <summary>
/// Marks a string that names a sprite, optionally of the atlas at AtlasPath.
/// </summary>
public class SpriteNameFieldAttribute : PropertyAttribute
{
	public SpriteNameFieldAttribute()
	{
	}

	public SpriteNameFieldAttribute(string atlasPath)
	{
		AtlasPath = atlasPath;
	}

	public string AtlasPath { get; set; }
}

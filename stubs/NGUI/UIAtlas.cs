// Stand-in for the UI library: a sprite atlas, the list of its sprites' sizes.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();
	[SerializeField] private float mPixelSize = 1f;

	public float pixelSize
	{
		get { return mPixelSize; }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		return mSprites.Find(s => s.name == name);
	}
}

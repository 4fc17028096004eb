using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the high or low resolution art for the screen and points the reference fonts at it.
/// </summary>
public class AtlasService : Singleton<AtlasService>
{
	[SerializeField] private int minHDScreenHeight = 1080;
	[SerializeField] private List<FontReplace> fonts = new List<FontReplace>();

	public static bool ShouldUseHD
	{
		get { return HasInstance() && Screen.height >= Instance.minHDScreenHeight; }
	}

	protected override void Initialize()
	{
		for (int i = 0; i < fonts.Count; i++)
		{
			fonts[i].Update(ShouldUseHD);
		}
	}
}

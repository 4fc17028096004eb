/*
 * Lights the sprites in one star row, showing the sprite at index i when difficultyCompleted is at
 * least i.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BannerStar : ContentPanel
{
	[SerializeField]
	private List<UISprite> stars;
	public List<UISprite> Stars
	{
		get
		{
			return this.stars;
		}
		set
		{
			this.stars = value;
		}
	}
	public void UpdateLayout(int difficultyCompleted)
	{
		for (int i = 0; i < this.Stars.Count; i++)
		{
			UISprite uISprite = this.Stars[i];
			// With difficultyCompleted 1, sprites 0 and 1 show; with -1, every sprite is hidden.
			bool active = difficultyCompleted - i >= 0;
			NGUITools.SetActive(uISprite.gameObject, active);
		}
	}
}

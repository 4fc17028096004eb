/*
 * Picks which banner variant to show. On a regular stage, only the difficulty banner at the
 * current difficulty index is shown and filled. On a horde stage, every difficulty banner is
 * hidden and the horde banner shows the title.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelBanner : ContentPanel
{
	[SerializeField]
	private List<BannerDifficulty> difficulties;
	[SerializeField]
	private HordeBanner horde;
	public void UpdateLayout(string title, bool isHorde, int currentDifficulty, int difficultyCompleted, int maxStarsPossible)
	{
		for (int i = 0; i < this.difficulties.Count; i++)
		{
			BannerDifficulty bannerDifficulty = this.difficulties[i];
			// The index i is also what is passed on as the difficulty.
			bool isShown = i == currentDifficulty && !isHorde;
			bannerDifficulty.SetActive(isShown);
			if (isShown)
			{
				bannerDifficulty.UpdateLayout(title, i, difficultyCompleted, maxStarsPossible);
			}
		}
		this.horde.SetActive(isHorde);
		if (isHorde)
		{
			this.horde.UpdateLayout(title);
		}
	}
}

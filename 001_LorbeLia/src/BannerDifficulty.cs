/*
 * Shows one difficulty's banner. It sets the level title, then turns on only the star row whose
 * position matches the maximum star count, and passes that row the completed-difficulty value so
 * it can light its stars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BannerDifficulty : ContentPanel
{
	[SerializeField]
	private UILabel titleLabel;
	[SerializeField]
	private List<BannerStar> stars;
	public List<BannerStar> Stars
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
	public UILabel Title
	{
		get
		{
			return this.titleLabel;
		}
	}
	public void UpdateLayout(string levelName, int difficulty, int difficultyCompleted, int maxStarsPossible)
	{
		this.Title.text = levelName;
		for (int i = 0; i < this.stars.Count; i++)
		{
			BannerStar bannerStar = this.stars[i];
			// Rows are indexed from zero, so maxStarsPossible 3 selects index 2. A value of 0, or
			// one above the row count, shows no row, and rows without content are left untouched.
			bool isShown = maxStarsPossible - 1 == i;
			if (bannerStar.HasContent)
			{
				bannerStar.SetActive(isShown);
				if (isShown)
				{
					bannerStar.UpdateLayout(difficultyCompleted);
				}
			}
		}
	}
}

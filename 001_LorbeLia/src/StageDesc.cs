/*
 * Serializable stage data: type, levels, environment, visuals, flags and leaderboard. It adds
 * derived values that combine the level list with progress from GameProgress and the unlocked
 * difficulty from Deck. The difficulty and star values are both capped by the number of levels.
 */
using System;
using System.Collections.Generic;

using LorbeLia;

using UnityEngine;

[Serializable]
public class StageDesc: Desc
{
    public enum Type
    {
        Normal, Boss, Challenge, Multiplayer, Horde, Tutorial, Shop
    }

	public int StarsPerLevel = 1;

    [RequiredField]
    [SerializeField]
    private CampaignDesc campaign;

    public StageDesc.Type StageType;
    public LevelDesc[] Levels;

    public EndlessLevelDesc EndlessLevel;
    [SerializeField]
    private LorbeLia.Environment environment;

    public BackgroundDesc BackgroundDesc;
    public GameObject GridPrefab;
    public GameObject WeatherPrefab;
    public bool AnchorWeather = true;
    public bool SkipPanning;
    public bool NoSell;

    [SerializeField]
    private bool spawnEinherjar;

    public bool KillVikingsWithLightning;

    [SerializeField]
    private bool isUnlockNextStage = true;

    [SerializeField]
    private LeaderboardDesc leaderboard;
    private List<LevelDesc> levels;

    // Environment
    public LorbeLia.Environment Environment
    {
        get { return environment; }
        set { environment = value; }
    }

    // SpawnEinherjar
    public bool SpawnEinherjar
    {
        get { return spawnEinherjar; }
    }

    // IsUnlockNextStage
    public bool IsUnlockNextStage
    {
        get { return isUnlockNextStage; }
        set { isUnlockNextStage = value; }
    }

    // Leaderboard
    public LeaderboardDesc Leaderboard
    {
        get { return leaderboard; }
        set { leaderboard = value; }
    }

    // Campaign
    public CampaignDesc Campaign
    {
        get { return campaign; }
        set { campaign = value; }
    }

    // DifficultyCompleted
    public int DifficultyCompleted
    {
        get
        {
            // Read from GameProgress on every access rather than stored on the descriptor.
            return GameProgress.Instance.GetDifficulty(this);
        }
    }

    // MaxDifficultyToPlay
    public int MaxDifficultyToPlay
    {
        get
        {
            // Highest playable difficulty, the smallest of the last level index, the deck's
            // unlocked maximum and one past the completed difficulty. Example: 3 levels, deck
            // maximum 2 and completed 0 give min(2, 2, 1) = 1.
            int difficultyCount = Levels.Length - 1;
            int deckMaxDifficultyUnlocked = Deck.Instance.MaxDifficultyUnlocked;
            int userMaxDifficultyUnlocked = this.DifficultyCompleted + 1;

            return Mathf.Min(difficultyCount, deckMaxDifficultyUnlocked, userMaxDifficultyUnlocked);
        }
    }

    // MaxStarsPossible, assuming that every level grants one star
    public int MaxStarsPossible
    {
        get
        {
            // Horde stages report -1 instead of a star count.
            if (StageType == Type.Horde) {
                return -1;
            } else {
            	// Counts levels up to the deck's unlocked maximum plus one, capped by the level
            	// count: 3 levels with deck maximum 1 give min(3, 2) = 2.
            	int difficultyCount = Levels.Length;
            	int deckMaxDifficultyUnlocked = Deck.Instance.MaxDifficultyUnlocked + 1;
            	int levelsUnlocked = Mathf.Min(difficultyCount, deckMaxDifficultyUnlocked);

            	return levelsUnlocked;
            }
        }
    }

    // IsHorde
    public bool IsHorde
    {
        get
        {
            return this.StageType == Type.Horde;
        }
    }

    // TitleLoc
    public string TitleLoc
    {
        get
        {
            // Localization key built from the stage name, so a stage named X reads Level.X.Title.
            return ("Level." + Name + ".Title").Get();
        }
    }

    // IsShop
    public bool IsShop
    {
        get
        {
            return this.StageType == StageDesc.Type.Shop;
        }
    }

    // CampaignIndex
    public int CampaignIndex
    {
        // Position of this stage in its campaign's Stages array, or -1 when it is not listed
        // there.
        get { return Array.IndexOf(this.Campaign.Stages, this); }
    }

    public bool IsBoss
    {
        get { return StageType == Type.Boss; }
    }
}

/*
 * Records one played level for the game log sent to the server. The counters go through setters
 * that clamp them at zero with Mathf.Max, so a negative input such as Score = -5 is stored as 0.
 * The other fields are plain data, and each card's use is a separate GameLogCardUses entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLogUpdate
{
    /// <summary>
    /// The private backing fields change only through the clamping properties below.
    /// </summary>
    private int goldGained;

    public string PlayerId;
    public string LevelName;
    public string Status;

    private int killTime;
    private int score;
    private int time;

    public Boolean Editor;
    public string DevicePlatform;
    public List<string> SelectedCardNames;
    public List<GameLogCardUses> CardUses;
    public string ClientVersion;
    public string FailedObjective;
    public int Attempts;

    public int GoldGained
    {
        get
        {
            return this.goldGained;
        }
        set
        {
            this.goldGained = Mathf.Max(value, 0);
        }
    }

    public int KillTime
    {
        get
        {
            return this.killTime;
        }
        set
        {
            this.killTime = Mathf.Max(value, 0);
        }
    }

    public int Score
    {
        get
        {
            return this.score;
        }
        set
        {
            this.score = Mathf.Max(value, 0);
        }
    }

    public int Time
    {
        get
        {
            return this.time;
        }
        set
        {
            this.time = Mathf.Max(value, 0);
        }
    }

    public class GameLogCardUses
    {
        public string CardName;
        public int Count;
        public int Charges;
    }
}

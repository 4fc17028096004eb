/*
 * Tracks each named upgrade's level and timing and applies the rules loaded in Rules.Root. An
 * upgrade is started for gold and counted down against UTC time. Update completes it once its end
 * time passes, or HurryUpgrade completes it at once; each change raises UpgradesChanged. Upgrades
 * linked to a building also accrue currency per second since the last harvest, capped by the
 * building level's capacity. Most lookups index the state dictionary directly, so an unknown name
 * throws KeyNotFoundException; GetUpgrade is the tolerant entry point.
 */
using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;
using Category = Log.Category;

public class UpgradeService : Singleton<UpgradeService>
{
    /// <summary>
    /// Offer for the next step of one upgrade. Level is the level it would reach, and Rule is the
    /// rule for that step.
    /// </summary>
    public class AvailableUpgrade
    {
        public string Name;
        public int Level;
        public UpgradeLevelRule Rule;
    }

    /// <summary>
    /// Raised after an upgrade starts or completes, with that upgrade's state.
    /// </summary>
    public static event Action<UpgradeLevelData> UpgradesChanged;

    private UpgradeData upgrades = new UpgradeData();

    private void Start()
    {
        CreateMissingUpgrades();
    }

    /// <summary>
    /// Looks the name up. On a miss it fills in entries for every ruled upgrade and tries once
    /// more. A name with no rule logs a warning and yields null.
    /// </summary>
    public UpgradeLevelData GetUpgrade(string upgradeName)
    {
        UpgradeLevelData data = Upgrades.Upgrades.TryGetValue(upgradeName);
        if (data != null)
        {
            return data;
        }
        
        CreateMissingUpgrades();
        data = Upgrades.Upgrades.TryGetValue(upgradeName);
        if(data == null) {
            Log.Warn(Category.Upgrade, ErrorCode.ValueNotFound, "Upgrade '" + upgradeName + "' not found.",
                upgradeName, this);
        }
        return data;
    }

    /// <summary>
    /// Adds a state entry holding only its name for each ruled upgrade not yet tracked. Existing
    /// entries are untouched, and nothing happens while rules are not loaded.
    /// </summary>
    private void CreateMissingUpgrades()
    {
        if (UpgradeRules != null)
        {
            foreach (var kv in UpgradeRules)
            {
                if (!Upgrades.Upgrades.ContainsKey(kv.Key))
                {
                    Upgrades.Upgrades.Add(kv.Key, new UpgradeLevelData()
                    {
                        UpgradeName = kv.Key
                    });
                }
            }
        }
    }

    private Dictionary<string, UpgradeRule> UpgradeRules
    {
        get
        {
            // Returns null until rules are loaded; CreateMissingUpgrades checks for this.
            if (Rules.Root != null)
            {
                return Rules.Root.Upgrades;
            }
            return null;
        }
    }

    private Dictionary<string, BuildingRule> BuildingRules
    {
        get { return Rules.Root.Buildings; }
    }

    public List<AvailableUpgrade> AvailableUpgrades
    {
        get
        {
            // Builds a fresh list on each call. Levels[n] is the step from level n to n+1. An
            // upgrade at level 2 with three levels offers Levels[2] as level 3; one with two
            // levels offers nothing.
            List<AvailableUpgrade> availableUpgrades = new List<AvailableUpgrade>();
            foreach (KeyValuePair<string, UpgradeRule> kv in UpgradeRules)
            {
                string upgradeName = kv.Key;
                UpgradeRule upgradeRule = kv.Value;
                int currentUpgradeLevel = 0;
                UpgradeLevelData upgradeLevelData;
                if (Upgrades.Upgrades.TryGetValue(upgradeName, out upgradeLevelData))
                {
                    currentUpgradeLevel = upgradeLevelData.Level;
                }
                // If there are no more upgrade levels for this upgrade
                if (upgradeRule.Levels.Count <= currentUpgradeLevel)
                {
                    continue;
                }
                UpgradeLevelRule upgradeLevelRule = upgradeRule.Levels[currentUpgradeLevel];

                // Check requirements
                if (!string.IsNullOrEmpty(upgradeLevelRule.RequiresUpgrade))
                {
                    UpgradeLevelData requiredUpgrade;
                    if (Upgrades.Upgrades.TryGetValue(upgradeLevelRule.RequiresUpgrade, out requiredUpgrade))
                    {
                        if (upgradeLevelRule.RequiresLevel > requiredUpgrade.Level)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                
                availableUpgrades.Add(new AvailableUpgrade()
                {
                    Level = currentUpgradeLevel + 1,
                    Name = upgradeName,
                    Rule = upgradeLevelRule
                });
            }

            return availableUpgrades;
        }
    }

    public UpgradeData Upgrades
    {
        get { return upgrades; }
    }

    private void Update()
    {
        // Check for completed upgrades
        foreach (UpgradeLevelData upgradeLevelData in Upgrades.Upgrades.Values)
        {
            // An end time equal to or before now completes the upgrade.
            if (!upgradeLevelData.Started || upgradeLevelData.NextLevelEndTime > DateTime.UtcNow)
            {
                continue;
            }
            
            CompleteUpgrade(upgradeLevelData);
        }
    }

    /// <summary>
    /// Raises the level by one and clears the running flag and both times. LastHarvestTime keeps
    /// the value StartUpgrade gave it.
    /// </summary>
    private void CompleteUpgrade(UpgradeLevelData upgrade)
    {
        Log.Info(Category.Upgrade, "Upgrade " + upgrade.UpgradeName + " completed at " + DateTime.UtcNow.ToLongTimeString() + ".", this);
        upgrade.Level++;
        upgrade.Started = false;
        upgrade.NextLevelStartTime = default(DateTime);
        upgrade.NextLevelEndTime = default(DateTime);

        if (UpgradesChanged != null)
        {
            UpgradesChanged(upgrade);
        }
    }

    public void StartUpgrade(string upgradeName)
    {
        // Only upgrades listed by AvailableUpgrades can start, which also enforces the maximum
        // level and prerequisites.
        AvailableUpgrade upgrade = AvailableUpgrades.Find(entry => entry.Name == upgradeName);
        if (upgrade == null)
        {
            Log.Warn(Category.Upgrade, ErrorCode.InvalidArgument, upgradeName + " cannot be upgraded. It is not available.", null, this);
            return;
        }

        // Harvest runs first and resets the harvest clock.
        Harvest(upgradeName);

        UpgradeLevelData upgradeLevelData;
        if (!Upgrades.Upgrades.TryGetValue(upgradeName, out upgradeLevelData))
        {
            upgradeLevelData = new UpgradeLevelData() {UpgradeName = upgradeName};
            Upgrades.Upgrades[upgradeName] = upgradeLevelData;
        }

        if (upgradeLevelData.Started)
        {
            Log.Warn(Category.Upgrade, ErrorCode.InvalidArgument, upgradeName + " cannot be upgraded. It has already been started.", null, this);
            return;
        }

        UpgradeLevelRule upgradeLevelRule = upgrade.Rule;
        int upgradeTime = upgradeLevelRule.UpgradeTime;

        // Started at time T with UpgradeTime 60, the step ends at T plus 60 seconds.
        upgradeLevelData.NextLevelStartTime = DateTime.UtcNow;
        upgradeLevelData.NextLevelEndTime = upgradeLevelData.NextLevelStartTime.AddSeconds(upgradeTime);
        // Setting the harvest clock to the end time makes elapsed harvest time negative while
        // upgrading. FindHarvestAmount clamps that to zero, so nothing accrues before the end
        // time.
        upgradeLevelData.LastHarvestTime = upgradeLevelData.NextLevelEndTime;
        upgradeLevelData.Started = true;

        Log.Info(Category.Upgrade, "Upgrade '" + upgradeLevelData.UpgradeName + "' started and will complete in " +
                                   upgradeTime + "  seconds at " + upgradeLevelData.NextLevelEndTime.ToLongTimeString() + ".",
            this);

        if (UpgradesChanged != null)
        {
            UpgradesChanged(upgradeLevelData);
        }
    }

    public void HurryUpgrade(string upgradeName)
    {
        Currency currency;
        int cost;
        GetCost(upgradeName, out cost, out currency);
        // GetCost reports Gem only for a running upgrade that still has a level ahead.
        if (currency != Currency.Gem)
        {
            Log.Warn(Category.Upgrade, ErrorCode.InvalidArgument, upgradeName + " cannot be hurried.", null, this);
            return;
        }

        UpgradeLevelData upgradeLevelData;
        if (!Upgrades.Upgrades.TryGetValue(upgradeName, out upgradeLevelData))
        {
            upgradeLevelData = new UpgradeLevelData() { UpgradeName = upgradeName };
            Upgrades.Upgrades[upgradeName] = upgradeLevelData;
        }

        if (!upgradeLevelData.Started)
        {
            Log.Warn(Category.Upgrade, ErrorCode.InvalidArgument, upgradeName + " cannot be hurried. It has not been started.", null, this);
            return;
        }

        CompleteUpgrade(upgradeLevelData);
    }

    /// <summary>
    /// Building levels are indexed by upgrade level minus one and capped at the last entry. Level 5
    /// with three building levels uses index 2, while level 0 yields nothing. At 0.5 per second
    /// with 25 seconds elapsed, the amount is floor(12.5) = 12, then clamped to
    /// 0..CurrencyCapacity. Upgrades without a Building report None.
    /// </summary>
    public void FindHarvestAmount(string upgradeName, out int harvestAmount, out Currency currency)
    {
        harvestAmount = 0;
        currency = Currency.None;
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        DateTime lastHarvestTime = upgradeLevelData.LastHarvestTime;
        float currentHarvestTime = (float) (DateTime.UtcNow - lastHarvestTime).TotalSeconds;

        string buildingName = UpgradeRules[upgradeName].Building;
        if (string.IsNullOrEmpty(buildingName))
        {
            return;
        }
        
        BuildingRule buildingRule = BuildingRules[buildingName];
        int level = upgradeLevelData.Level - 1;
        if (level >= buildingRule.Levels.Count)
        {
            level = buildingRule.Levels.Count - 1;
        }
        if (level < 0)
        {
            return;
        }
        BuildingLevelRule buildingLevelRule = buildingRule.Levels[level];

        harvestAmount = Mathf.Clamp(Mathf.FloorToInt(buildingLevelRule.CurrencyPerSecond*currentHarvestTime),0, buildingLevelRule.CurrencyCapacity);
        currency = buildingRule.Currency;
    }

    /// <summary>
    /// Restarts the harvest clock at now, so the next FindHarvestAmount counts from zero.
    /// </summary>
    public void Harvest(string upgradeName)
    {
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        
        Currency currency;
        int harvestAmount;
        FindHarvestAmount(upgradeName, out harvestAmount, out currency);

        upgradeLevelData.LastHarvestTime = DateTime.UtcNow;
    }

    /// <summary>
    /// Reports None and 0 when no level remains. A running upgrade costs gems: zero with
    /// FreeSpeedup, otherwise HurryCostInGems of the seconds left rounded up, so 12.3 s becomes 13.
    /// An idle upgrade costs the next level's GoldCost.
    /// </summary>
    public void GetCost(string upgradeName, out int cost, out Currency currency)
    {
        cost = 0;
        currency = Currency.None;
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        UpgradeRule upgradeRule = UpgradeRules[upgradeName];
        if (upgradeRule.Levels.Count <= upgradeLevelData.Level)
        {
            return;
        }
        UpgradeLevelRule upgradeLevelRule = upgradeRule.Levels[upgradeLevelData.Level];

        if (upgradeLevelData.Started)
        {
            currency = Currency.Gem;
            if (upgradeLevelRule.FreeSpeedup)
            {
                cost = 0;
            }
            else
            {
                int upgradeSecondsLeft = Mathf.CeilToInt(UpgradeSecondsLeft(upgradeName));
                cost = GemCost.HurryCostInGems(upgradeSecondsLeft);
            }
        }
        else
        {
            currency = Currency.Gold;
            cost = upgradeLevelRule.GoldCost;
        }
        
    }

    /// <summary>
    /// Full duration of the running step, or 0 when idle.
    /// </summary>
    public float UpgradeSeconds(string upgradeName)
    {
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        return upgradeLevelData.Started ? (float)(upgradeLevelData.NextLevelEndTime - upgradeLevelData.NextLevelStartTime).TotalSeconds : 0;
    }

    /// <summary>
    /// Remaining seconds, never below 0, or 0 when idle.
    /// </summary>
    public float UpgradeSecondsLeft(string upgradeName)
    {
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        return upgradeLevelData.Started ? Mathf.Max(0, (float)(upgradeLevelData.NextLevelEndTime - DateTime.UtcNow).TotalSeconds): 0;
    }

    /// <summary>
    /// Fraction done: 60 s in total with 15 s left gives 0.75. Idle upgrades report 0.
    /// </summary>
    public float GetUpgradeProgress(string upgradeName)
    {
        UpgradeLevelData upgradeLevelData = upgrades.Upgrades[upgradeName];
        if (upgradeLevelData.Started)
        {
            return 1 - Mathf.Clamp01(UpgradeSecondsLeft(upgradeName)/UpgradeSeconds(upgradeName));
        }
        return 0;
    }
}

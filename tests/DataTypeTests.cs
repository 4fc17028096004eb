/*
 * Tests of single data types (weighted mystery picks, gates and endless levels) built straight
 * from assets, without starting the game. The helpers place the few registries and services these
 * types read: a registry with its list already set, and a service whose object stays inactive and
 * which takes its singleton slot directly. The engine is reset before and after each test, so no
 * objects or slots pass between tests.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TrollsModel;
using UnityEngine;
using Xunit;
using static TestGame;

[Collection("Engine")]
public class DataTypeTests : IDisposable
{
    public DataTypeTests()
    {
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    [Fact]
    public void AMysteryPickFollowsTheWeightsAndSkipsInvalidOrWeightlessEntries()
    {
        // A fixed seed makes the 4000 picks repeatable, so the ratio check cannot fail by chance.
        UnityEngine.Random.seed = 7;
        var gold = new GoldEntry { Weight = 1 };
        var moonstone = new MoonstoneEntry { Weight = 3 };
        var weightless = new ClearCooldownEntry { Weight = 0 };
        // Its weight of 100 would dominate every pick if it were counted; the asserts below
        // require that it never is.
        var noTable = new CardEntry { Weight = 100 };
        var entries = new List<MysteryEntry> { gold, weightless, noTable, moonstone };

        int golds = 0, moonstones = 0;
        for (int i = 0; i < 4000; i++)
        {
            MysteryEntry entry = WeightedEntry.FindRandomEntry(entries);
            if (entry == gold) golds++;
            else if (entry == moonstone) moonstones++;
            else Assert.Fail("picked " + entry);
        }

        // 1 for gold plus 3 for moonstone: the weightless entry and the entry without a table add
        // nothing.
        Assert.Equal(4f, WeightedEntry.CalculateMaxWeight(entries));
        // Weights 3 to 1 give about 3000 moonstones to 1000 golds; the range allows ten percent
        // either way.
        Assert.InRange(moonstones / (float)golds, 2.7f, 3.3f);
        // A list with no valid entry yields null rather than an entry.
        Assert.Null(WeightedEntry.FindRandomEntry(new List<MysteryEntry> { weightless, noTable }));
    }

    [Fact]
    public void AGateOpensForEnoughStarsOrForItsGoldAndThenStaysOpen()
    {
        // Two levels finished on a stage of 3 stars per level give 6 stars.
        StageDesc played = Asset<StageDesc>("Played");
        played.StarsPerLevel = 3;
        played.Levels = new LevelDesc[3];
        StageDesc beyond = Asset<StageDesc>("Beyond");
        Registry<StageRegistry>("items", new List<StageDesc> { played, beyond });
        GameProgress progress = Unwoken<GameProgress>();
        progress.Data = new GameProgressData();
        progress.Data.Accounts.Add(new AccountData());
        progress.Data.Accounts[0].StageDifficulties[played.Name] = 1;
        // 100 gold, below the gate's gold cost of 150.
        progress.Gold.UpdateValue(100);
        Unwoken<Campaign>();

        GateDesc gate = Asset<GateDesc>("Gate_Bridge");
        gate.StarCost = 8;
        gate.GoldCost = 150;
        gate.Rewards.Stages.Add(beyond);

        // A star cost of 8 against the 6 stars earned leaves 2 stars to find.
        Assert.Equal(2, gate.StarsRequired);
        Assert.False(gate.HasEnoughStars);
        Assert.False(gate.HasEnoughGold);

        // 150 meets the gold cost exactly, and a star cost of 6 meets the 6 stars exactly.
        progress.Gold.UpdateValue(150);
        Assert.True(gate.HasEnoughGold);
        gate.StarCost = 6;
        Assert.True(gate.HasEnoughStars);

        Assert.False(gate.IsOpen);
        gate.Open();
        Assert.True(gate.IsOpen);
        // Opening the gate grants its rewards, which include unlocking the stage beyond it.
        Assert.True(progress.IsStageUnlocked(beyond));
    }

    [Fact]
    public void AnEndlessLevelTakesTheLastEntryReachedByTheRound()
    {
        LevelDesc early = Asset<LevelDesc>("Early");
        LevelDesc late = Asset<LevelDesc>("Late");
        var lateEntry = new EndlessLevelDesc.LevelEntry { RoundOffset = 5, Levels = new[] { late } };
        var mystery = new EndlessMystery { Round = 3, DropTableDesc = Asset<MysteryDropTableDesc>("Table") };
        var archer = new EndlessSpecialUnitDesc.UnitEntry { FromRound = 4 };
        var units = Asset<EndlessSpecialUnitDesc>("Specials");
        units.Units.Add(archer);
        EndlessLevelDesc endless = Asset<EndlessLevelDesc>("Endless");
        // The first entry has the default round offset of 0, so it covers rounds 0 to 4, and the
        // late entry, with offset 5, covers round 5 onwards; round 4 therefore gives the early
        // level and round 7 the late entry.
        Set(endless, "levels", new[] { new EndlessLevelDesc.LevelEntry { Levels = new[] { early } }, lateEntry });
        Set(endless, "mysteries", new[] { mystery });
        Set(endless, "specialUnits", units);

        Assert.Same(early, endless.GetRandomLevel(endless.GetLevelEntry(4)));
        Assert.Same(lateEntry, endless.GetLevelEntry(7));
        Assert.Null(endless.GetDropTableForRound(2));
        // The mystery is set for round 3, so round 2 has no drop table, while round 9, past it,
        // returns it.
        Assert.Same(mystery, endless.GetDropTableForRound(9));
        Assert.Empty(endless.GetSpecialUnits(3));
        List<EndlessSpecialUnitDesc.UnitEntry> round4 = endless.GetSpecialUnits(4);
        // Clearing the returned list must not change what the next call returns: each call builds
        // its own list.
        round4.Clear();
        Assert.Equal(new[] { archer }, endless.GetSpecialUnits(4));
    }

    // A registry as a scene holds it: its list is set before anything reads it.
    private static T Registry<T>(string field, object items) where T : MonoBehaviour
    {
        T registry = new GameObject(typeof(T).Name).AddComponent<T>();
        Set(registry, field, items);
        return registry;
    }

    // A service whose start-up (loading the save, linking campaigns) is not what the test is about:
    // its object stays inactive, so it does not wake, and it takes its singleton slot directly.
    private static T Unwoken<T>() where T : MonoBehaviour
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T service = go.AddComponent<T>();
        // Climbs the base types until it reaches the closed Singleton type of this service.
        Type singleton = typeof(T).BaseType;
        while (singleton.GetGenericTypeDefinition() != typeof(Singleton<>)) singleton = singleton.BaseType;
        // Each closed Singleton type has its own static field, so the slot is set on the type
        // found above, not on the open generic one.
        singleton.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, service);
        return service;
    }
}

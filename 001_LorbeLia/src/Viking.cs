/*
 * Defines the Viking-side unit: each instance gets its own sort order for depth within the Viking
 * layer, the Turncoat flag switches it to the Trolls side, and its death is reported to stats,
 * progress and achievement services before the shared cleanup.
 */
using System;
using UnityEngine;

public class Viking : Unit {
    /// <summary>
    /// Shared counter incremented in each Awake; GetZ uses only the value modulo 20, so depth slots
    /// repeat every 20 instances.
    /// </summary>
    private static int gSortOrder;

    private int sortOrder;

    public bool Turncoat;

    public static event Action<Viking, DeathArgs> VikingKilled;

    public VikingAI AI { get { return base.AI as VikingAI; } }
    public VikingDesc Desc { get { return base.Desc as VikingDesc; } }

    protected override float GetZ(int gridX, int gridY) {
        return ZSorter.GetZ(gridY, 2, sortOrder);
    }

    public override void Awake() {
        base.Awake();
        sortOrder = gSortOrder++;
    }

    public override UnitSide Side {
        // A turncoat fights on the Trolls side, which also flips its EnemySide and ability facing.
        get { return Turncoat ? UnitSide.Trolls : UnitSide.Vikings; }
    }

    public CardDesc Card {
        get { return Desc.Card; }
    }

    /// <summary>
    /// Reports run before base.OnDie because the base returns the unit to the pool; the
    /// first-column achievement counts kills with grid x of 1 or less.
    /// </summary>
    public override void OnDie(DeathArgs args) {
        if (VikingKilled != null) {
            VikingKilled(this, args);
        }
        Singleton<LevelStats>.Instance.VikingWasKilled(this, args);
        if (Desc.Class == UnitClass.Boss) {
            Singleton<FacebookService>.Instance.PostGraphStory(GraphStoryRegistry.DefeatBoss, Desc);
        }
        if (Desc.Class == UnitClass.Elite) {
            Singleton<FacebookService>.Instance.PostGraphStory(GraphStoryRegistry.DefeatElite, Desc);
        }
        HordeStage.VikingKilled(this, args);
        Singleton<GameProgress>.Instance.VikingKilled(Desc);
        if (Grid.x <= 1) {
            Singleton<AchievementService>.Instance.ReportVikingKilledInFirstColumn();
        }
        base.OnDie(args);
    }
}

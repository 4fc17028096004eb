/*
 * Picks a localized tip to show, choosing at random among entries whose game conditions currently
 * hold. GenerateTipLoc asks BuildPotentialTips for candidates in up to three widening passes, and
 * each entry must pass ShouldAddTip, which checks its type against live game state, and
 * AddTipEntry, which checks progress, deck, stage, recency and viewed status. The chosen tip is
 * recorded both in recentTips, so it is not repeated right away, and in the account's viewed tips,
 * which are then marked dirty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class TipService : ServiceSingleton<TipService> {
    public enum TipType {
        General,
        PotionDeprecated,
        Shop,
        ObjectiveFailed,
        TooFewHacks,
        TooManyHacks,
        NoSpellsUsed,
        Ads,
    }


    [Serializable]
    public class TipEntry {
        public TipType Type;
        public string Key;
        public StageDesc RequiredStage;
        public CardDesc RequiredCard;
        public ObjectiveDesc FailedObjective;
    }


    /// <summary>
    /// Tip catalogue filled in through Unity serialization; its order does not affect the pick,
    /// which is random.
    /// </summary>
    [SerializeField]
    private List<TipEntry> tips;

    /// <summary>
    /// Short history of picked tips; after each pick it holds at most the last two, and those are
    /// excluded from the next candidate list.
    /// </summary>
    private readonly List<TipEntry> recentTips = new List<TipEntry>();


    public string GenerateTipLoc() {
        // The first pass wants unviewed ObjectiveFailed tips, the second any unviewed tip, the
        // third any tip even if already seen; recent tips are excluded in all three.
        List<TipEntry> potentialTips = BuildPotentialTips(true, true);
        if (potentialTips.Count == 0) {
            potentialTips = BuildPotentialTips(true, false);
        }
        if (potentialTips.Count == 0) {
            potentialTips = BuildPotentialTips(false, false);
        }

        if (potentialTips.Count > 0) {
            int tipIndex = Random.Range(0, potentialTips.Count);

            TipEntry tip = potentialTips[tipIndex];
            recentTips.Add(tip);

            string result = tip.Key;
            if (!Singleton<GameProgress>.Instance.CurrentAccountData.TipsViewed.Contains(result)) {
                Singleton<GameProgress>.Instance.CurrentAccountData.TipsViewed.Add(result);
                Singleton<GameProgress>.Instance.SetDirty();
            }

            // With three entries the oldest is dropped: after picks A, B, C the list is B, C, so C
            // and B are skipped next time while A may return.
            if (recentTips.Count >= 3) {
                recentTips.RemoveAt(0);
            }

            return ("Tip." + result).Get();
        }

        // Reached when no entry qualifies, which includes whenever GameProgress is absent or not
        // loaded or Deck is absent, since AddTipEntry then rejects every entry.
        return string.Empty;
    }


    private List<TipEntry> BuildPotentialTips(bool ignoreViewed, bool onlyFailedObjectives) {
        List<TipEntry> potentialTips = new List<TipEntry>();

        for (int i = 0; i < tips.Count; i++) {
            TipEntry entry = tips[i];
            if (!ShouldAddTip(entry, onlyFailedObjectives)) {
                continue;
            }
            AddTipEntry(potentialTips, entry, ignoreViewed);
        }

        return potentialTips;
    }


    private bool ShouldAddTip(TipEntry entry, bool onlyFailedObjectives) {
        // In failed-objective passes every other type is rejected before its own condition is
        // checked.
        if (onlyFailedObjectives && entry.Type != TipType.ObjectiveFailed) {
            return false;
        }
        switch (entry.Type) {
            case TipType.Shop:
                return Singleton<GameProgress>.HasInstance() && Singleton<GameProgress>.Instance.ShopUnlocked;
            case TipType.TooFewHacks:
                return Singleton<LevelStats>.HasInstance() && Singleton<LevelStats>.Instance.TrollsPlacedCount(TrollRegistry.TrollMiner) <= 1;
            case TipType.TooManyHacks: {
                return
                    Singleton<LevelStats>.HasInstance() &&
                    PausableSingleton<Stage>.HasInstance() &&
                    Singleton<LevelStats>.Instance.TrollsPlacedCount(TrollRegistry.TrollMiner) >= 5 &&
                    !PausableSingleton<Stage>.Instance.Level.Objectives.Contains(ObjectiveRegistry.GatherMoonstone) &&
                    !PausableSingleton<Stage>.Instance.Level.Objectives.Contains(ObjectiveRegistry.GatherMoonstoneLimited);
            }

            case TipType.ObjectiveFailed:
                return
                    Singleton<LevelStats>.HasInstance() &&
                    entry.FailedObjective != null &&
                    Singleton<LevelStats>.Instance.FailedObjectives.Contains(entry.FailedObjective);
            case TipType.NoSpellsUsed:
                return (
                    Singleton<LevelStats>.HasInstance() &&
                    Singleton<Deck>.HasInstance() &&
                    Singleton<Deck>.Instance.Contains(CardFlag.Spell) &&
                    !Singleton<LevelStats>.Instance.IsCardUsed(CardFlag.Spell)
                );
            case TipType.Ads:
                return Singleton<AdService>.HasInstance() && Singleton<AdService>.Instance.InterstitialAdsEnabled;
            // General, PotionDeprecated and any other type without a case pass this check whenever
            // failed-only filtering is off.
            default:
                return true;
        }
    }


    private void AddTipEntry(ICollection<TipEntry> potentialTips, TipEntry entry, bool ignoreViewed) {
        if (!Singleton<GameProgress>.HasInstance()) {
            return;
        }

        if (!Singleton<GameProgress>.Instance.Loaded) {
            return;
        }

        if (!Singleton<Deck>.HasInstance()) {
            return;
        }

        // A null RequiredStage or RequiredCard means no such requirement.
        if (entry.RequiredStage != null && !Singleton<GameProgress>.Instance.IsStageUnlocked(entry.RequiredStage)) {
            return;
        }

        if (entry.RequiredCard != null && !Singleton<Deck>.Instance.Contains(entry.RequiredCard)) {
            return;
        }

        if (recentTips.Contains(entry)) {
            return;
        }

        if (ignoreViewed && Singleton<GameProgress>.Instance.CurrentAccountData.TipsViewed.Contains(entry.Key)) {
            return;
        }

        potentialTips.Add(entry);
    }
}

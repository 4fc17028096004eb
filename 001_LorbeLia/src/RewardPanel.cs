/*
 * Shows a gold total and a row of card reward slots. The data comes either from stats gathered in
 * a played level or, as a preview, from a level's description. Both entry points reduce to a gold
 * amount plus a Reward, which the private UpdateLayout spreads over GoldRewardSlot and
 * RewardSlots. RewardType, declared alongside, is the content-and-number pair each RewardSlot
 * toggles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RewardPanel
    {
    [SerializeField]
    RewardSlot goldRewardSlot;
    public RewardSlot GoldRewardSlot { get { return goldRewardSlot; } set { goldRewardSlot = value; } }

    [SerializeField]
    List<RewardSlot> rewardSlots;
    public List<RewardSlot> RewardSlots { get { return rewardSlots; } set { rewardSlots = value; } }

    public void UpdateLayout(LevelStats stats)
    {
        Reward reward = stats.RewardGained;
        int gold = stats.TotalGoldGained;

        UpdateLayout(gold, reward);
    }

    public void UpdateLayout(LevelDesc desc)
    {
        // Premium players see the premium reward pair and others the regular pair. Within a pair,
        // a completed level shows the repeat reward and an uncompleted one shows the first-time
        // reward.
        bool isLevelCompleted = GameProgress.Instance.IsLevelCompleted(desc);

        if (GameProgress.IsPremium)
        {
            Reward reward = isLevelCompleted ? desc.PremiumRepeatReward : desc.PremiumReward;
            // Repeat gold is always counted, and first-time gold is added only before completion.
            // With repeat gold 50 and first-time gold 200, an uncompleted level shows 250 and a
            // completed one shows 50.
            int gold = desc.PremiumRepeatReward.Gold + (isLevelCompleted ? 0 : reward.Gold);

            UpdateLayout(gold, reward);
        }
        else
        {
            Reward reward = isLevelCompleted ? desc.RepeatReward : desc.Reward;
            int gold = desc.RepeatReward.Gold + (isLevelCompleted ? 0 : reward.Gold);

            UpdateLayout(gold, reward);
        }
    }

    private void UpdateLayout(int gold, Reward reward)
    {
        UpdateGoldRewardSlot(gold);

        // A null reward still updates the gold slot; only the card slots are skipped.
        if (reward != null)
        {
            UpdateRewardSlots(reward);
        }
        else
        {
            Log.WarnNullRef("GUI", "Reward  is null.", null);
        }
    }

    private void UpdateRewardSlots(Reward reward)
    {
        if (reward == null || reward.Cards == null)
            return;

        int i = reward.Cards.Count;
        // Slots past the number of cards are hidden, and so are slots whose card entry is null.
        for (int j = 0; j < RewardSlots.Count; j++)
        {
            RewardSlot slot = RewardSlots[j];

            if (j < i && reward.Cards[j] != null)
            {
                CardReward entry = reward.Cards[j];
                CardDesc desc = entry.Card;

                // The grouping is (not Hidden and (Troll or Spell)) or DifficultyUnlock, so a
                // difficulty unlock card shows even when flagged Hidden.
                bool isEnabled = !desc.IsFlag(CardFlag.Hidden) && (desc.IsFlag(CardFlag.Troll) || desc.IsFlag(CardFlag.Spell)) || desc.IsFlag(CardFlag.DifficultyUnlock);

                slot.UpdateLayout(entry);
                slot.SetActive(isEnabled);
            }
            else
            {
                slot.SetActive(false);
            }
        }
    }

    private void UpdateGoldRewardSlot(int gold)
    {
        if (GoldRewardSlot != null)
        {
            // A zero or negative amount hides the slot, but the amount is still written to it.
            GoldRewardSlot.SetActive(gold > 0);			
            GoldRewardSlot.UpdateLayout(gold);
        }
    }
}
[Serializable]
public class RewardType
{
    [SerializeField]
    GameObject content;
    public GameObject Content { get { return content; } set { content = value; } }

    [SerializeField]
    IntLabel label;
    public IntLabel Label { get { return label; } set { label = value; } }
}

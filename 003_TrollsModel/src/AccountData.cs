/*
 * Holds one player's saved progress as a protobuf-net contract: gold, cards, stage unlocks and
 * difficulties, achievements, highscores, shop, quest and horde state. Gold is stored as two
 * running totals, gained and spent. The Gold property turns a requested balance into an increase
 * of one of those totals. MergeWith folds another copy of the account into this one, keeping
 * larger totals and the union of stages and cards, and reports whether anything changed. ToString
 * builds a multi-line dump and prints each collection only when it has entries.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using ProtoBuf;

namespace TrollsModel
{
    /// <summary>
    /// Each ProtoMember number is the field's wire tag. Changing or reusing a number makes existing
    /// saved data land in the wrong field or go unread.
    /// </summary>
    [ProtoContract]
    public class AccountData
    {
        [ProtoMember(2)]  public string Name;
        [ProtoMember(3)]  public int GoldGained;
        [ProtoMember(5)]  public string LastCampaignName;
        [ProtoMember(6)]  public string LastStageName;
        /// <summary>
        /// Collections are created by field initializers, so a newly constructed account starts
        /// with empty lists and dictionaries rather than null.
        /// </summary>
        [ProtoMember(7)]  public List<CardData> Cards = new List<CardData>();
        [ProtoMember(9)]  public Dictionary<string, int> StageDifficulties = new Dictionary<string, int>();
        [ProtoMember(10)] public List<string> UnlockedStageNames = new List<string>();
        [ProtoMember(11)] public Dictionary<string, AchievementData> Achievements = new Dictionary<string, AchievementData>();
        [ProtoMember(13)] public Dictionary<LeaderboardId, HighscoreData> Highscores = new Dictionary<LeaderboardId, HighscoreData>();
        [ProtoMember(14)] public List<ShopItemData> ShopItems = new List<ShopItemData>();
        [ProtoMember(15)] public bool ShopUnlocked;
        [ProtoMember(16)] public Dictionary<string, int> VikingKillCounts = new Dictionary<string, int>();
        [ProtoMember(17)] public List<string> ScriptedEventsCompleted = new List<string>();
        [ProtoMember(18)] public List<string> TipsViewed = new List<string>();
        [ProtoMember(19)] public string PlayerId;
        [ProtoMember(20)] public string StageToRevealName;
        [ProtoMember(21)] public string GateToRevealName;
        [ProtoMember(22)] public Dictionary<string, LevelData> Levels = new Dictionary<string, LevelData>();
        [ProtoMember(23)] public List<OfferData> Offers = new List<OfferData>();
        [ProtoMember(24)] public Dictionary<string, HordeData> HordeStages = new Dictionary<string, HordeData>();
        [ProtoMember(25)] public List<string> SelectedCards = new List<string>();
        [ProtoMember(26)] public string LastLevelName;
        [ProtoMember(27)] public int GoldSpent;
        [ProtoMember(28)] public bool IsMapViewed;
        [ProtoMember(29)] public QuestData Quest = new QuestData();
        [ProtoMember(30)] public List<QuestData> QuestLog = new List<QuestData>();
        [ProtoMember(31)] public bool QuestUnlocked;
        [ProtoMember(32)] public List<string> ViewedCards = new List<string>();
        [ProtoMember(33)] public string StageToCompleteName;

        /// <summary>
        /// Reading gives gained minus spent. Writing never lowers either total; it adds the
        /// difference to one side. For example, with 100 gained and 30 spent (Gold 70), setting 90
        /// raises GoldGained to 120, and setting 50 raises GoldSpent to 50.
        /// </summary>
        public int Gold { get { return GoldGained - GoldSpent; } set
            {
                var oldValue = GoldGained - GoldSpent;
                if (value > oldValue) GoldGained += value - oldValue;
                else if (oldValue > value)
                {
                    GoldSpent += oldValue - value;
                    // A decrease stops once spent equals gained. For example, with 100 gained and
                    // 30 spent, setting Gold to -10 first makes spent 110, which is clamped to
                    // 100, so Gold reads 0.
                    if (GoldSpent > GoldGained) GoldSpent = GoldGained;
                }
            } }

        public override string ToString()
        {
            // Every collection block writes a space after each item, and b.Length -= 1 removes the
            // last one. The Count > 0 guard matters: on an empty collection that line would cut
            // the opening bracket instead.
            var b = new StringBuilder();
            b.AppendLine("{");
            b.AppendLine("  PlayerId=" + PlayerId);
            b.Append("  Name=").AppendLine(Name);
            b.Append("  Gold=").Append(Gold).Append(" (").Append(GoldGained).Append("-").Append(GoldSpent).AppendLine(")");
            b.Append("  LastCampaignName=").AppendLine(LastCampaignName);
            b.Append("  LastLevelName=").AppendLine(LastLevelName);
            b.Append("  LastStageName=").AppendLine(LastStageName);
            b.Append("  StageToRevealName=").AppendLine(StageToRevealName);
            b.Append("  GateToRevealName=").AppendLine(GateToRevealName);
            b.Append("  ShopUnlocked=").AppendLine(string.Empty + ShopUnlocked);
            b.Append("  QuestUnlocked=").AppendLine(string.Empty + QuestUnlocked);
            b.Append("  Quest=").AppendLine(Quest.Name);

            if (Cards != null && Cards.Count > 0)
            {
                b.Append("  Cards=[");
                // Each card goes through CardData.ToString, which spans several lines, so this
                // block is not a single line.
                foreach (var c in Cards)  b.Append(c).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (UnlockedStageNames != null && UnlockedStageNames.Count > 0)
            {
                b.Append("  UnlockedStageNames=[");
                foreach (var sn in UnlockedStageNames) b.Append(sn).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (Highscores != null && Highscores.Count > 0)
            {
                b.Append("  Highscores=[");
                foreach (var kv in Highscores) b.Append(kv.Key).Append("=").Append(kv.Value).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (Achievements != null && Achievements.Count > 0)
            {
                b.Append("  Achievements=[");
                foreach (var kv in Achievements) b.Append(kv.Key).Append("=").Append(kv.Value).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (ShopItems != null && ShopItems.Count > 0)
            {
                b.Append("  ShopItems=[");
                // Shop items are printed as their Name and Viewed flag rather than through their
                // own ToString.
                foreach (var si in ShopItems) b.Append(si.Name).Append("=").Append(si.Viewed).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (ScriptedEventsCompleted != null && ScriptedEventsCompleted.Count > 0)
            {
                b.Append("  ScriptedEventsCompleted=[");
                foreach (var se in ScriptedEventsCompleted) b.Append(se).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (TipsViewed != null && TipsViewed.Count > 0)
            {
                b.Append("  TipsViewed=[");
                foreach (var tip in TipsViewed) b.Append(tip).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (HordeStages != null && HordeStages.Count > 0)
            {
                b.Append("  HordeStages=[");
                foreach (var kv in HordeStages) b.Append(kv.Key).Append("=").Append(kv.Value).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (SelectedCards != null && SelectedCards.Count > 0)
            {
                b.Append("  SelectedCards=[");
                foreach (var card in SelectedCards) b.Append(card).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            b.AppendLine("}");
            return b.ToString();
        }

        /// <summary>
        /// Merges only the gold totals, UnlockedStageNames, StageDifficulties and Cards; every
        /// other field of this account stays as it is. Returns true if any of these changed. other
        /// must not be null.
        /// </summary>
        public bool MergeWith(AccountData other)
        {
            var changed = false;

            // Each total takes the larger value on its own, so the balance can shift either way.
            // For example, 100/30 merged with 80/50 gives 100/50, so Gold goes from 70 to 50.
            if (other.GoldGained > GoldGained)
            {
                GoldGained = other.GoldGained;
                changed = true;
            }

            if (other.GoldSpent > GoldSpent)
            {
                GoldSpent = other.GoldSpent;
                changed = true;
            }

            foreach (var kv in other.UnlockedStageNames)
            {
                // The Contains check also stops duplicates inside other's list from being added
                // twice.
                if (!UnlockedStageNames.Contains(kv))
                {
                    UnlockedStageNames.Add(kv);
                    changed = true;
                }
            }

            foreach (var kv in other.StageDifficulties)
            {
                var key = kv.Key;
                var value = kv.Value;

                int score;
                // Existing stages keep the higher difficulty value; stages missing here are copied
                // in.
                if (StageDifficulties.TryGetValue(key, out score))
                {
                    if (value > score)
                    {
                        StageDifficulties[key] = value;
                        changed = true;
                    }
                }
                else
                {
                    StageDifficulties[key] = value;
                    changed = true;
                }
            }

            // Cards are matched by CardDescName against the first card here with that name. The
            // higher charge count wins, set through the Charges setter.
            foreach (var otherCard in other.Cards)
            {
                var cardName = otherCard.CardDescName;
                var addNewCard = false;

                foreach (var card in Cards)
                {
                    if (card.CardDescName == cardName)
                    {
                        if (otherCard.Charges > card.Charges)
                        {
                            card.Charges = otherCard.Charges;
                            changed = true;
                        }
                        // Despite its name, addNewCard becomes true when a match is found, and
                        // that is what keeps the card from being appended below.
                        addNewCard = true;
                        break;
                    }
                }

                if (!addNewCard)
                {
                    // The CardData object from other is added itself, not a copy, so both accounts
                    // then refer to the same card.
                    Cards.Add(otherCard);
                    changed = true;
                }
            }

            return changed;
        }
    }
}

/*
 * Converts a fixed set of game data types to and from the protocol buffer wire format through the
 * ProtoBuf library's TypeModel hooks, with every field number and encoding spelled out per type. A
 * static table gives each supported type an integer key. GetKeyImpl looks that key up, and
 * Serialize and Deserialize switch on it to reach the matching Write or Read overload. Each Write
 * emits only non-default members and nests child messages between StartSubItem and EndSubItem.
 * Each Read loops over field headers, creates its instance when the first field arrives, merges
 * into any instance it is handed, and skips field numbers it does not know.
 */
using ProtoBuf;
using ProtoBuf.Meta;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sealed, and holds no per-instance state. Everything it uses is static, so every instance shares
/// the one type table and behaves identically.
/// </summary>
public sealed class TrollsSerializer : TypeModel
{
	/// <summary>
	/// Maps each supported runtime type to the key that Serialize and Deserialize switch on. The
	/// numbers here, the case labels in both switches and the casts inside those cases must stay in
	/// step. A type added here without matching cases still gets a key, but it then serializes to
	/// nothing and deserializes to null.
	/// </summary>
	private static readonly Dictionary<Type, int> knownTypes;

	/// <summary>
	/// Does nothing of its own. The instance only serves as the TypeModel object the library calls
	/// into, and every lookup goes to the static table.
	/// </summary>
	public TrollsSerializer()
	{
	}

	/// <summary>
	/// Runs once, before the class is first used, so the table is complete before GetKeyImpl can
	/// read it. The capacity of 36 equals the number of entries added below, keys 0 through 35, so
	/// the dictionary never has to grow. Adding the same type twice would make Dictionary.Add throw
	/// during type initialization, and the class would then be unusable.
	/// </summary>
	static TrollsSerializer()
	{
		knownTypes = new Dictionary<Type, int>(36);
		// Key 0 covers a plain object. Its Write emits no fields, and its Read skips whatever
		// fields it finds.
		knownTypes.Add(typeof(object), 0);
		knownTypes.Add(typeof(TrollsModel.AccountData), 1);
		knownTypes.Add(typeof(TrollsModel.AchievementData), 2);
		knownTypes.Add(typeof(TrollsModel.GooglePlayVerificationRequest), 3);
		knownTypes.Add(typeof(TrollsModel.IOSVerificationRequest), 4);
		knownTypes.Add(typeof(TrollsModel.VerificationResponse), 5);
		knownTypes.Add(typeof(TrollsModel.AppRequestData), 6);
		knownTypes.Add(typeof(TrollsModel.CardData), 7);
		knownTypes.Add(typeof(TrollsModel.DebugSettingsData), 8);
		knownTypes.Add(typeof(TrollsModel.GameProgressData), 9);
		knownTypes.Add(typeof(TrollsModel.LevelData), 10);
		knownTypes.Add(typeof(TrollsModel.LocalSettingsData), 11);
		knownTypes.Add(typeof(TrollsModel.SocialData), 12);
		knownTypes.Add(typeof(TrollsModel.QuestData), 13);
		knownTypes.Add(typeof(TrollsModel.GameRules), 14);
		knownTypes.Add(typeof(TrollsModel.BuildingLevelRule), 15);
		knownTypes.Add(typeof(TrollsModel.UnitLevelRule), 16);
		knownTypes.Add(typeof(TrollsModel.UpgradeLevelRule), 17);
		knownTypes.Add(typeof(TrollsModel.UpgradeRule), 18);
		knownTypes.Add(typeof(TrollsModel.UpgradeUnlockRule), 19);
		// Dictionary entry types have keys of their own. Each dictionary member is written as one
		// repeated sub-message per entry, with the key as field 1 and the value as field 2, and
		// these keys let such a pair also be serialized on its own.
		knownTypes.Add(typeof(KeyValuePair<string, int>), 20);
		knownTypes.Add(typeof(KeyValuePair<string, TrollsModel.AchievementData>), 21);
		knownTypes.Add(typeof(KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>), 22);
		knownTypes.Add(typeof(TrollsModel.ShopItemData), 23);
		knownTypes.Add(typeof(KeyValuePair<string, TrollsModel.LevelData>), 24);
		knownTypes.Add(typeof(TrollsModel.OfferData), 25);
		knownTypes.Add(typeof(KeyValuePair<string, TrollsModel.HordeData>), 26);
		// The enum types get keys so they can be serialized as a standalone value. Used as members
		// of a message, they are written inline by the owning type's writer instead.
		knownTypes.Add(typeof(TrollsModel.AchievementData.AchievementState), 27);
		knownTypes.Add(typeof(TrollsModel.AppRequestData.AppRequestType), 28);
		knownTypes.Add(typeof(KeyValuePair<string, TrollsModel.UpgradeRule>), 29);
		knownTypes.Add(typeof(KeyValuePair<string, TrollsModel.BuildingRule>), 30);
		knownTypes.Add(typeof(TrollsModel.LeaderboardId), 31);
		knownTypes.Add(typeof(TrollsModel.HighscoreData), 32);
		knownTypes.Add(typeof(TrollsModel.HordeData), 33);
		knownTypes.Add(typeof(TrollsModel.BuildingRule), 34);
		knownTypes.Add(typeof(TrollsModel.Currency), 35);
	}

	/// <summary>
	/// Accepts only an instance whose runtime type is exactly object, and anything else raises the
	/// unexpected-subtype error. A plain object has no members, so nothing follows the check and
	/// the message stays empty.
	/// </summary>
	private static void Write(object obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(object))
		{
			ThrowUnexpectedSubtype(typeof(object), obj.GetType());
		}
	}

	/// <summary>
	/// Consumes the message without keeping any of it, because every field is skipped. The instance
	/// is created on the first field or, for an empty message, after the loop. The caller therefore
	/// gets a non-null object back either way, or the instance it passed in.
	/// </summary>
	private static object Read(object obj, ProtoReader reader)
	{
		while (reader.ReadFieldHeader() > 0)
		{
			if (obj == null)
			{
				obj = new object();
				// Registers the new instance with the reader as soon as it exists and before any
				// fields are processed, so the reader can track it for reference handling.
				ProtoReader.NoteObject(obj, reader);
			}
			reader.SkipField();
		}
		if (obj == null)
		{
			obj = new object();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the account's members in ascending field-number order. Numbers 1, 4, 8 and 12 are
	/// never written; if they appear in input produced elsewhere, Read skips them. A scalar is left
	/// out when it holds its type default (null, 0 or false). A round trip therefore only preserves
	/// a zero or false if the constructor also starts that member at zero or false.
	/// </summary>
	private static void Write(TrollsModel.AccountData obj, ProtoWriter writer)
	{
		// The exact-type check stops a derived instance from being written as if it were an
		// AccountData. Otherwise any members the derived type adds would be dropped without
		// notice.
		if (obj.GetType() != typeof(TrollsModel.AccountData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.AccountData), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		// Written as a plain Int32 varint with no zigzag step. A value such as 250 takes two
		// bytes, but any negative value is sign-extended and takes ten.
		int goldGained = obj.GoldGained;
		if (goldGained != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteInt32(goldGained, writer);
		}
		string lastCampaignName = obj.LastCampaignName;
		if (lastCampaignName != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(lastCampaignName, writer);
		}
		string lastStageName = obj.LastStageName;
		if (lastStageName != null)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.String, writer);
			ProtoWriter.WriteString(lastStageName, writer);
		}
		// Each card becomes its own field 7 entry, length-prefixed between StartSubItem and
		// EndSubItem. An empty list writes nothing, so on reading it cannot be told apart from a
		// null list: field 7 never arrives, and the member keeps whatever the constructor set.
		List<TrollsModel.CardData> cards = obj.Cards;
		if (cards != null)
		{
			foreach (TrollsModel.CardData card in cards)
			{
				ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
				// Passing the card lets the writer watch for an object that would nest inside
				// itself. The sub-message length is settled when EndSubItem runs, so the two calls
				// must always be paired around the nested Write.
				SubItemToken token = ProtoWriter.StartSubItem(card, writer);
				Write(card, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		Dictionary<string, int> stageDifficulties = obj.StageDifficulties;
		if (stageDifficulties != null)
		{
			// Each dictionary entry is written as a field 9 sub-message holding the key as field 1
			// and the value as field 2, in the dictionary's enumeration order. Null is passed to
			// StartSubItem because a KeyValuePair is a struct and has no object identity to track.
			foreach (KeyValuePair<string, int> pair in stageDifficulties)
			{
				ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<string> unlockedStageNames = obj.UnlockedStageNames;
		if (unlockedStageNames != null)
		{
			foreach (string stageName in unlockedStageNames)
			{
				ProtoWriter.WriteFieldHeader(10, WireType.String, writer);
				ProtoWriter.WriteString(stageName, writer);
			}
		}
		// Same entry layout as the integer dictionaries, except that the value is itself an
		// AchievementData sub-message nested inside the entry.
		Dictionary<string, TrollsModel.AchievementData> achievements = obj.Achievements;
		if (achievements != null)
		{
			foreach (KeyValuePair<string, TrollsModel.AchievementData> pair in achievements)
			{
				ProtoWriter.WriteFieldHeader(11, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// Here the key is also a message, so each entry nests two levels deep: the field 13 entry,
		// then a LeaderboardId sub-message and a HighscoreData sub-message inside it.
		Dictionary<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> highscores = obj.Highscores;
		if (highscores != null)
		{
			foreach (KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> pair in highscores)
			{
				ProtoWriter.WriteFieldHeader(13, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<TrollsModel.ShopItemData> shopItems = obj.ShopItems;
		if (shopItems != null)
		{
			foreach (TrollsModel.ShopItemData shopItem in shopItems)
			{
				ProtoWriter.WriteFieldHeader(14, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(shopItem, writer);
				Write(shopItem, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// Only true is written. False is the wire default and takes no space.
		bool shopUnlocked = obj.ShopUnlocked;
		if (shopUnlocked)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(shopUnlocked, writer);
		}
		Dictionary<string, int> vikingKillCounts = obj.VikingKillCounts;
		if (vikingKillCounts != null)
		{
			foreach (KeyValuePair<string, int> pair in vikingKillCounts)
			{
				ProtoWriter.WriteFieldHeader(16, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		// Repeated strings are written flat: each element gets its own field 17 header followed
		// directly by the length-prefixed text, with no sub-message around it.
		List<string> scriptedEventsCompleted = obj.ScriptedEventsCompleted;
		if (scriptedEventsCompleted != null)
		{
			foreach (string eventName in scriptedEventsCompleted)
			{
				ProtoWriter.WriteFieldHeader(17, WireType.String, writer);
				ProtoWriter.WriteString(eventName, writer);
			}
		}
		List<string> tipsViewed = obj.TipsViewed;
		if (tipsViewed != null)
		{
			foreach (string tip in tipsViewed)
			{
				ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
				ProtoWriter.WriteString(tip, writer);
			}
		}
		string playerId = obj.PlayerId;
		if (playerId != null)
		{
			ProtoWriter.WriteFieldHeader(19, WireType.String, writer);
			ProtoWriter.WriteString(playerId, writer);
		}
		string stageToRevealName = obj.StageToRevealName;
		if (stageToRevealName != null)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.String, writer);
			ProtoWriter.WriteString(stageToRevealName, writer);
		}
		string gateToRevealName = obj.GateToRevealName;
		if (gateToRevealName != null)
		{
			ProtoWriter.WriteFieldHeader(21, WireType.String, writer);
			ProtoWriter.WriteString(gateToRevealName, writer);
		}
		// Level progress is keyed by name. Each value goes through the LevelData writer inside its
		// own pair sub-message.
		Dictionary<string, TrollsModel.LevelData> levels = obj.Levels;
		if (levels != null)
		{
			foreach (KeyValuePair<string, TrollsModel.LevelData> pair in levels)
			{
				ProtoWriter.WriteFieldHeader(22, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<TrollsModel.OfferData> offers = obj.Offers;
		if (offers != null)
		{
			foreach (TrollsModel.OfferData offer in offers)
			{
				ProtoWriter.WriteFieldHeader(23, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(offer, writer);
				Write(offer, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		Dictionary<string, TrollsModel.HordeData> hordeStages = obj.HordeStages;
		if (hordeStages != null)
		{
			foreach (KeyValuePair<string, TrollsModel.HordeData> pair in hordeStages)
			{
				ProtoWriter.WriteFieldHeader(24, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<string> selectedCards = obj.SelectedCards;
		if (selectedCards != null)
		{
			foreach (string selectedCard in selectedCards)
			{
				ProtoWriter.WriteFieldHeader(25, WireType.String, writer);
				ProtoWriter.WriteString(selectedCard, writer);
			}
		}
		string lastLevelName = obj.LastLevelName;
		if (lastLevelName != null)
		{
			ProtoWriter.WriteFieldHeader(26, WireType.String, writer);
			ProtoWriter.WriteString(lastLevelName, writer);
		}
		int goldSpent = obj.GoldSpent;
		if (goldSpent != 0)
		{
			ProtoWriter.WriteFieldHeader(27, WireType.Variant, writer);
			ProtoWriter.WriteInt32(goldSpent, writer);
		}
		bool isMapViewed = obj.IsMapViewed;
		if (isMapViewed)
		{
			ProtoWriter.WriteFieldHeader(28, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(isMapViewed, writer);
		}
		// Field 29 holds a single current quest and field 30 holds a list of quests of the same
		// type. Both use the same QuestData writer; only the field number and the multiplicity
		// differ.
		TrollsModel.QuestData quest = obj.Quest;
		if (quest != null)
		{
			ProtoWriter.WriteFieldHeader(29, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(quest, writer);
			Write(quest, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		List<TrollsModel.QuestData> questLog = obj.QuestLog;
		if (questLog != null)
		{
			foreach (TrollsModel.QuestData loggedQuest in questLog)
			{
				ProtoWriter.WriteFieldHeader(30, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(loggedQuest, writer);
				Write(loggedQuest, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		bool questUnlocked = obj.QuestUnlocked;
		if (questUnlocked)
		{
			ProtoWriter.WriteFieldHeader(31, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(questUnlocked, writer);
		}
		List<string> viewedCards = obj.ViewedCards;
		if (viewedCards != null)
		{
			foreach (string viewedCard in viewedCards)
			{
				ProtoWriter.WriteFieldHeader(32, WireType.String, writer);
				ProtoWriter.WriteString(viewedCard, writer);
			}
		}
		string stageToCompleteName = obj.StageToCompleteName;
		if (stageToCompleteName != null)
		{
			ProtoWriter.WriteFieldHeader(33, WireType.String, writer);
			ProtoWriter.WriteString(stageToCompleteName, writer);
		}
	}

	/// <summary>
	/// Merges fields into obj when the caller supplies one, and otherwise creates a fresh
	/// AccountData on the first field. Fields may arrive in any order and any number of times. A
	/// scalar seen twice keeps the last value, while list and dictionary fields append to whatever
	/// collection the object already holds.
	/// </summary>
	private static TrollsModel.AccountData Read(TrollsModel.AccountData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			// Creation waits for the first field so that a caller-supplied instance is never
			// replaced. When obj is null on entry and the message is empty, the check after the
			// loop still produces an instance.
			if (obj == null)
			{
				obj = new TrollsModel.AccountData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 2:
			{
				string text = reader.ReadString();
				// A null result leaves the current name in place rather than clearing it.
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 3:
				obj.GoldGained = reader.ReadInt32();
				break;
			case 5:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.LastCampaignName = text;
				}
				break;
			}
			case 6:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.LastStageName = text;
				}
				break;
			}
			case 7:
			{
				// The existing list is reused so that incoming cards join any cards already held
				// by a caller-supplied object. A new list is made only when the member was null.
				List<TrollsModel.CardData> cards = obj.Cards;
				List<TrollsModel.CardData> original = cards;
				if (cards == null)
				{
					cards = new List<TrollsModel.CardData>();
				}
				// The do-while reads one card, then TryReadFieldHeader consumes the next header
				// only if it carries the same number. A run of consecutive field 7 entries is
				// therefore read without going back through the switch. Example: wire order 7, 7,
				// 9, 7 reads two cards here and handles field 9. It then comes back to this case
				// for the third card, finds obj.Cards already set, and appends, giving three cards
				// in wire order.
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Each element starts from null, so every entry becomes a new CardData even
					// when the list already held cards.
					TrollsModel.CardData card = Read((TrollsModel.CardData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					cards.Add(card);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				// Assigns back only when a new list was created. When the existing list was used,
				// it has already been changed in place, and the setter is not called again.
				if (original != cards)
				{
					obj.Cards = cards;
				}
				break;
			}
			case 9:
			{
				// Entries are added through ICollection, which behaves like Dictionary.Add. An
				// entry whose key is already present, whether from earlier in the stream or from a
				// caller-supplied object, throws. So does an entry with no field 1, because its
				// key stays null from the default pair.
				Dictionary<string, int> stageDifficulties = obj.StageDifficulties;
				Dictionary<string, int> original = stageDifficulties;
				if (stageDifficulties == null)
				{
					stageDifficulties = new Dictionary<string, int>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, int> pair = Read(default(KeyValuePair<string, int>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, int>>)stageDifficulties).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != stageDifficulties)
				{
					obj.StageDifficulties = stageDifficulties;
				}
				break;
			}
			case 10:
			{
				List<string> unlockedStageNames = obj.UnlockedStageNames;
				List<string> original = unlockedStageNames;
				if (unlockedStageNames == null)
				{
					unlockedStageNames = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					// No sub-message bracket is needed for strings; each ReadString consumes the
					// length-prefixed text that follows the header just read.
					unlockedStageNames.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != unlockedStageNames)
				{
					obj.UnlockedStageNames = unlockedStageNames;
				}
				break;
			}
			case 11:
			{
				// Each achievement entry is read from a default pair, so its value starts as null
				// and a fresh AchievementData is created inside the pair reader.
				Dictionary<string, TrollsModel.AchievementData> achievements = obj.Achievements;
				Dictionary<string, TrollsModel.AchievementData> original = achievements;
				if (achievements == null)
				{
					achievements = new Dictionary<string, TrollsModel.AchievementData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, TrollsModel.AchievementData> pair = Read(default(KeyValuePair<string, TrollsModel.AchievementData>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, TrollsModel.AchievementData>>)achievements).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != achievements)
				{
					obj.Achievements = achievements;
				}
				break;
			}
			case 13:
			{
				// Duplicate keys are found with LeaderboardId's own equality and hash code. Two
				// separately read keys with the same names count as duplicates only if that type
				// compares by value.
				Dictionary<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> highscores = obj.Highscores;
				Dictionary<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> original = highscores;
				if (highscores == null)
				{
					highscores = new Dictionary<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> pair = Read(default(KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>>)highscores).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != highscores)
				{
					obj.Highscores = highscores;
				}
				break;
			}
			case 14:
			{
				List<TrollsModel.ShopItemData> shopItems = obj.ShopItems;
				List<TrollsModel.ShopItemData> original = shopItems;
				if (shopItems == null)
				{
					shopItems = new List<TrollsModel.ShopItemData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Shop items are read one sub-message at a time from null, and each one is
					// appended in wire order.
					TrollsModel.ShopItemData shopItem = Read((TrollsModel.ShopItemData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					shopItems.Add(shopItem);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != shopItems)
				{
					obj.ShopItems = shopItems;
				}
				break;
			}
			case 15:
				// A field that is present overwrites the current value. A missing field leaves the
				// constructor's or caller's value, which is why false never has to be written.
				obj.ShopUnlocked = reader.ReadBoolean();
				break;
			case 16:
			{
				Dictionary<string, int> vikingKillCounts = obj.VikingKillCounts;
				Dictionary<string, int> original = vikingKillCounts;
				if (vikingKillCounts == null)
				{
					vikingKillCounts = new Dictionary<string, int>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, int> pair = Read(default(KeyValuePair<string, int>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, int>>)vikingKillCounts).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != vikingKillCounts)
				{
					obj.VikingKillCounts = vikingKillCounts;
				}
				break;
			}
			case 17:
			{
				List<string> scriptedEventsCompleted = obj.ScriptedEventsCompleted;
				List<string> original = scriptedEventsCompleted;
				if (scriptedEventsCompleted == null)
				{
					scriptedEventsCompleted = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					scriptedEventsCompleted.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != scriptedEventsCompleted)
				{
					obj.ScriptedEventsCompleted = scriptedEventsCompleted;
				}
				break;
			}
			case 18:
			{
				List<string> tipsViewed = obj.TipsViewed;
				List<string> original = tipsViewed;
				if (tipsViewed == null)
				{
					tipsViewed = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					tipsViewed.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != tipsViewed)
				{
					obj.TipsViewed = tipsViewed;
				}
				break;
			}
			case 19:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.PlayerId = text;
				}
				break;
			}
			case 20:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.StageToRevealName = text;
				}
				break;
			}
			case 21:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.GateToRevealName = text;
				}
				break;
			}
			case 22:
			{
				// Level entries follow the same duplicate-key and null-key behaviour as the other
				// dictionaries read here.
				Dictionary<string, TrollsModel.LevelData> levels = obj.Levels;
				Dictionary<string, TrollsModel.LevelData> original = levels;
				if (levels == null)
				{
					levels = new Dictionary<string, TrollsModel.LevelData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, TrollsModel.LevelData> pair = Read(default(KeyValuePair<string, TrollsModel.LevelData>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, TrollsModel.LevelData>>)levels).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != levels)
				{
					obj.Levels = levels;
				}
				break;
			}
			case 23:
			{
				List<TrollsModel.OfferData> offers = obj.Offers;
				List<TrollsModel.OfferData> original = offers;
				if (offers == null)
				{
					offers = new List<TrollsModel.OfferData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					TrollsModel.OfferData offer = Read((TrollsModel.OfferData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					offers.Add(offer);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != offers)
				{
					obj.Offers = offers;
				}
				break;
			}
			case 24:
			{
				Dictionary<string, TrollsModel.HordeData> hordeStages = obj.HordeStages;
				Dictionary<string, TrollsModel.HordeData> original = hordeStages;
				if (hordeStages == null)
				{
					hordeStages = new Dictionary<string, TrollsModel.HordeData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, TrollsModel.HordeData> pair = Read(default(KeyValuePair<string, TrollsModel.HordeData>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, TrollsModel.HordeData>>)hordeStages).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != hordeStages)
				{
					obj.HordeStages = hordeStages;
				}
				break;
			}
			case 25:
			{
				List<string> selectedCards = obj.SelectedCards;
				List<string> original = selectedCards;
				if (selectedCards == null)
				{
					selectedCards = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					selectedCards.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != selectedCards)
				{
					obj.SelectedCards = selectedCards;
				}
				break;
			}
			case 26:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.LastLevelName = text;
				}
				break;
			}
			case 27:
				obj.GoldSpent = reader.ReadInt32();
				break;
			case 28:
				obj.IsMapViewed = reader.ReadBoolean();
				break;
			// The current quest is passed in, so the sub-message merges into it rather than
			// replacing it. The Read it calls returns an instance even for an empty sub-message,
			// so an empty field 29 still leaves a quest in place.
			case 29:
			{
				TrollsModel.QuestData quest = obj.Quest;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				quest = Read(quest, reader);
				ProtoReader.EndSubItem(token, reader);
				if (quest != null)
				{
					obj.Quest = quest;
				}
				break;
			}
			case 30:
			{
				List<TrollsModel.QuestData> questLog = obj.QuestLog;
				List<TrollsModel.QuestData> original = questLog;
				if (questLog == null)
				{
					questLog = new List<TrollsModel.QuestData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Unlike the single quest at field 29, log entries are never merged: each one
					// starts from null and becomes a new QuestData.
					TrollsModel.QuestData loggedQuest = Read((TrollsModel.QuestData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					questLog.Add(loggedQuest);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != questLog)
				{
					obj.QuestLog = questLog;
				}
				break;
			}
			case 31:
				obj.QuestUnlocked = reader.ReadBoolean();
				break;
			case 32:
			{
				List<string> viewedCards = obj.ViewedCards;
				List<string> original = viewedCards;
				if (viewedCards == null)
				{
					viewedCards = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					viewedCards.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != viewedCards)
				{
					obj.ViewedCards = viewedCards;
				}
				break;
			}
			case 33:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.StageToCompleteName = text;
				}
				break;
			}
			// Unknown field numbers, including the unused 1, 4, 8 and 12, are skipped according to
			// their wire type. Input that carries extra fields therefore still loads.
			default:
				reader.SkipField();
				break;
			}
		}
		// Reached when obj was null on entry and no field arrived. The caller still gets a
		// registered, default-constructed account rather than null.
		if (obj == null)
		{
			obj = new TrollsModel.AccountData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// The name goes out as field 1, the completion value as field 5 and the state as field 6.
	/// PercentComplete is a four-byte Fixed32 single. It is skipped when it equals 0f, and because
	/// -0f compares equal to 0f, a negative zero is skipped as well.
	/// </summary>
	private static void Write(TrollsModel.AchievementData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.AchievementData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.AchievementData), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		float percentComplete = obj.PercentComplete;
		if (percentComplete != 0f)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(percentComplete, writer);
		}
		// The state is skipped when it equals the enum's zero value. Any other value is range
		// checked against 0 to 3 and written as its integer. A value outside that range, such as
		// one cast from 7, goes to ThrowEnumException and is not written.
		TrollsModel.AchievementData.AchievementState state = obj.State;
		if (state != default(TrollsModel.AchievementData.AchievementState))
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			int stateValue = (int)state;
			if (stateValue >= 0 && stateValue <= 3)
			{
				ProtoWriter.WriteInt32(stateValue, writer);
			}
			else
			{
				ProtoWriter.ThrowEnumException(writer, state);
			}
		}
	}

	/// <summary>
	/// state is a local that starts at the enum's zero value. Field 6 range checks the incoming
	/// integer before it is cast and stored.
	/// </summary>
	private static TrollsModel.AchievementData Read(TrollsModel.AchievementData obj, ProtoReader reader)
	{
		TrollsModel.AchievementData.AchievementState state = default(TrollsModel.AchievementData.AchievementState);
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.AchievementData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 5:
				obj.PercentComplete = reader.ReadSingle();
				break;
			case 6:
			{
				// An integer from 0 to 3 is cast straight to the enum, so 2 becomes the member
				// whose value is 2. Anything else, such as -1 or 4, goes to ThrowEnumException,
				// which raises an error; the assignment after it is therefore reached only with an
				// in-range value.
				int stateValue = reader.ReadInt32();
				if (stateValue >= 0 && stateValue <= 3)
				{
					state = (TrollsModel.AchievementData.AchievementState)stateValue;
				}
				else
				{
					reader.ThrowEnumException(typeof(TrollsModel.AchievementData.AchievementState), stateValue);
				}
				obj.State = state;
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.AchievementData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Uses five fields: field 1 is Version as a varint, and fields 2 to 5 are strings. Any string
	/// left null is omitted and comes back as whatever the constructor set.
	/// </summary>
	private static void Write(TrollsModel.GooglePlayVerificationRequest obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.GooglePlayVerificationRequest))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.GooglePlayVerificationRequest), obj.GetType());
		}
		int version = obj.Version;
		if (version != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(version, writer);
		}
		string playerId = obj.PlayerId;
		if (playerId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(playerId, writer);
		}
		string productId = obj.ProductId;
		if (productId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(productId, writer);
		}
		string receiptData = obj.ReceiptData;
		if (receiptData != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(receiptData, writer);
		}
		string receiptSignature = obj.ReceiptSignature;
		if (receiptSignature != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(receiptSignature, writer);
		}
	}

	/// <summary>
	/// Same read pattern as every class reader here: lazy creation and registration, last value
	/// wins for scalars, and unknown fields are skipped.
	/// </summary>
	private static TrollsModel.GooglePlayVerificationRequest Read(TrollsModel.GooglePlayVerificationRequest obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.GooglePlayVerificationRequest();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Version = reader.ReadInt32();
				break;
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.PlayerId = text;
				}
				break;
			}
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ProductId = text;
				}
				break;
			}
			case 4:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ReceiptData = text;
				}
				break;
			}
			case 5:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ReceiptSignature = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.GooglePlayVerificationRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Same layout as the Google Play request for fields 1 to 3, with RawReceipt as field 4. There
	/// is no field 5, so a value sent under 5 would be skipped by the matching reader.
	/// </summary>
	private static void Write(TrollsModel.IOSVerificationRequest obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.IOSVerificationRequest))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.IOSVerificationRequest), obj.GetType());
		}
		int version = obj.Version;
		if (version != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(version, writer);
		}
		string playerId = obj.PlayerId;
		if (playerId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(playerId, writer);
		}
		string productId = obj.ProductId;
		if (productId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(productId, writer);
		}
		string rawReceipt = obj.RawReceipt;
		if (rawReceipt != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(rawReceipt, writer);
		}
	}

	private static TrollsModel.IOSVerificationRequest Read(TrollsModel.IOSVerificationRequest obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.IOSVerificationRequest();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Version = reader.ReadInt32();
				break;
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.PlayerId = text;
				}
				break;
			}
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ProductId = text;
				}
				break;
			}
			case 4:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.RawReceipt = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.IOSVerificationRequest();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// A response with IsValid false and a null message produces an empty message. Reading that
	/// back yields a new response holding its constructor defaults.
	/// </summary>
	private static void Write(TrollsModel.VerificationResponse obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.VerificationResponse))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.VerificationResponse), obj.GetType());
		}
		bool isValid = obj.IsValid;
		if (isValid)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(isValid, writer);
		}
		string message = obj.Message;
		if (message != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(message, writer);
		}
	}

	private static TrollsModel.VerificationResponse Read(TrollsModel.VerificationResponse obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.VerificationResponse();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.IsValid = reader.ReadBoolean();
				break;
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Message = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.VerificationResponse();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// The type is written as field 1, range checked against 0 to 1. The zero value is omitted,
	/// like every other default here.
	/// </summary>
	private static void Write(TrollsModel.AppRequestData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.AppRequestData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.AppRequestData), obj.GetType());
		}
		TrollsModel.AppRequestData.AppRequestType type = obj.Type;
		if (type != default(TrollsModel.AppRequestData.AppRequestType))
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			int typeValue = (int)type;
			if (typeValue >= 0 && typeValue <= 1)
			{
				ProtoWriter.WriteInt32(typeValue, writer);
			}
			else
			{
				ProtoWriter.ThrowEnumException(writer, type);
			}
		}
		string playerId = obj.PlayerId;
		if (playerId != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(playerId, writer);
		}
		string facebookId = obj.FacebookId;
		if (facebookId != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(facebookId, writer);
		}
		string facebookName = obj.FacebookName;
		if (facebookName != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(facebookName, writer);
		}
	}

	/// <summary>
	/// Field 1 is checked against the range 0 to 1 before it is cast. A 2 or a negative number
	/// raises the enum error instead of storing an undefined member.
	/// </summary>
	private static TrollsModel.AppRequestData Read(TrollsModel.AppRequestData obj, ProtoReader reader)
	{
		TrollsModel.AppRequestData.AppRequestType type = default(TrollsModel.AppRequestData.AppRequestType);
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.AppRequestData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				int typeValue = reader.ReadInt32();
				if (typeValue >= 0 && typeValue <= 1)
				{
					type = (TrollsModel.AppRequestData.AppRequestType)typeValue;
				}
				else
				{
					reader.ThrowEnumException(typeof(TrollsModel.AppRequestData.AppRequestType), typeValue);
				}
				obj.Type = type;
				break;
			}
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.PlayerId = text;
				}
				break;
			}
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.FacebookId = text;
				}
				break;
			}
			case 4:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.FacebookName = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.AppRequestData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Fields 2, 5, 6 and 7 carry the card's data; numbers 1, 3 and 4 are never written. The two
	/// charge counters are independent varints, and each one is omitted when it is 0.
	/// </summary>
	private static void Write(TrollsModel.CardData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.CardData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.CardData), obj.GetType());
		}
		string cardDescName = obj.CardDescName;
		if (cardDescName != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(cardDescName, writer);
		}
		int chargesGained = obj.ChargesGained;
		if (chargesGained != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteInt32(chargesGained, writer);
		}
		bool viewed = obj.Viewed;
		if (viewed)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(viewed, writer);
		}
		int chargesSpent = obj.ChargesSpent;
		if (chargesSpent != 0)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt32(chargesSpent, writer);
		}
	}

	private static TrollsModel.CardData Read(TrollsModel.CardData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.CardData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.CardDescName = text;
				}
				break;
			}
			case 5:
				obj.ChargesGained = reader.ReadInt32();
				break;
			case 6:
				obj.Viewed = reader.ReadBoolean();
				break;
			case 7:
				obj.ChargesSpent = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.CardData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Every member except ServerAddress is a flag that is written only when true. A settings
	/// object with all flags off and no address therefore serializes to zero bytes. Numbers 5, 7,
	/// 20 and 24 are never written.
	/// </summary>
	private static void Write(TrollsModel.DebugSettingsData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.DebugSettingsData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.DebugSettingsData), obj.GetType());
		}
		bool collision = obj.Collision;
		if (collision)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(collision, writer);
		}
		bool damageNumbers = obj.DamageNumbers;
		if (damageNumbers)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(damageNumbers, writer);
		}
		bool doNotSubmitGameRounds = obj.DoNotSubmitGameRounds;
		if (doNotSubmitGameRounds)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(doNotSubmitGameRounds, writer);
		}
		bool fsm = obj.FSM;
		if (fsm)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(fsm, writer);
		}
		bool fastSkip = obj.FastSkip;
		if (fastSkip)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(fastSkip, writer);
		}
		bool godMode = obj.GodMode;
		if (godMode)
		{
			ProtoWriter.WriteFieldHeader(8, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(godMode, writer);
		}
		bool healthBars = obj.HealthBars;
		if (healthBars)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(healthBars, writer);
		}
		bool highFoodSpawnRate = obj.HighFoodSpawnRate;
		if (highFoodSpawnRate)
		{
			ProtoWriter.WriteFieldHeader(10, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(highFoodSpawnRate, writer);
		}
		bool highGoldSpawnRate = obj.HighGoldSpawnRate;
		if (highGoldSpawnRate)
		{
			ProtoWriter.WriteFieldHeader(11, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(highGoldSpawnRate, writer);
		}
		bool infinitePvpResources = obj.InfinitePvpResources;
		if (infinitePvpResources)
		{
			ProtoWriter.WriteFieldHeader(12, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(infinitePvpResources, writer);
		}
		bool infiniteFood = obj.InfiniteFood;
		if (infiniteFood)
		{
			ProtoWriter.WriteFieldHeader(13, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(infiniteFood, writer);
		}
		bool logEverything = obj.LogEverything;
		if (logEverything)
		{
			ProtoWriter.WriteFieldHeader(14, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(logEverything, writer);
		}
		bool lowTrollCooldowns = obj.LowTrollCooldowns;
		if (lowTrollCooldowns)
		{
			ProtoWriter.WriteFieldHeader(15, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(lowTrollCooldowns, writer);
		}
		bool lowSpellCooldowns = obj.LowSpellCooldowns;
		if (lowSpellCooldowns)
		{
			ProtoWriter.WriteFieldHeader(16, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(lowSpellCooldowns, writer);
		}
		bool reservedTiles = obj.ReservedTiles;
		if (reservedTiles)
		{
			ProtoWriter.WriteFieldHeader(17, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(reservedTiles, writer);
		}
		string serverAddress = obj.ServerAddress;
		if (serverAddress != null)
		{
			ProtoWriter.WriteFieldHeader(18, WireType.String, writer);
			ProtoWriter.WriteString(serverAddress, writer);
		}
		bool useLocalServer = obj.UseLocalServer;
		if (useLocalServer)
		{
			ProtoWriter.WriteFieldHeader(19, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(useLocalServer, writer);
		}
		bool serverLog = obj.ServerLog;
		if (serverLog)
		{
			ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(serverLog, writer);
		}
		bool guiNames = obj.GUINames;
		if (guiNames)
		{
			ProtoWriter.WriteFieldHeader(22, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(guiNames, writer);
		}
		bool showLocalizationKeys = obj.ShowLocalizationKeys;
		if (showLocalizationKeys)
		{
			ProtoWriter.WriteFieldHeader(23, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(showLocalizationKeys, writer);
		}
		bool highMysterySpawnRate = obj.HighMysterySpawnRate;
		if (highMysterySpawnRate)
		{
			ProtoWriter.WriteFieldHeader(25, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(highMysterySpawnRate, writer);
		}
	}

	/// <summary>
	/// Each flag case simply overwrites the member. Because Write emits only true flags, merging
	/// that output into an existing settings object can turn flags on but never clears one.
	/// </summary>
	private static TrollsModel.DebugSettingsData Read(TrollsModel.DebugSettingsData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.DebugSettingsData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Collision = reader.ReadBoolean();
				break;
			case 2:
				obj.DamageNumbers = reader.ReadBoolean();
				break;
			case 3:
				obj.DoNotSubmitGameRounds = reader.ReadBoolean();
				break;
			case 4:
				obj.FSM = reader.ReadBoolean();
				break;
			case 6:
				obj.FastSkip = reader.ReadBoolean();
				break;
			case 8:
				obj.GodMode = reader.ReadBoolean();
				break;
			case 9:
				obj.HealthBars = reader.ReadBoolean();
				break;
			case 10:
				obj.HighFoodSpawnRate = reader.ReadBoolean();
				break;
			case 11:
				obj.HighGoldSpawnRate = reader.ReadBoolean();
				break;
			case 12:
				obj.InfinitePvpResources = reader.ReadBoolean();
				break;
			case 13:
				obj.InfiniteFood = reader.ReadBoolean();
				break;
			case 14:
				obj.LogEverything = reader.ReadBoolean();
				break;
			case 15:
				obj.LowTrollCooldowns = reader.ReadBoolean();
				break;
			case 16:
				obj.LowSpellCooldowns = reader.ReadBoolean();
				break;
			case 17:
				obj.ReservedTiles = reader.ReadBoolean();
				break;
			case 18:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ServerAddress = text;
				}
				break;
			}
			case 19:
				obj.UseLocalServer = reader.ReadBoolean();
				break;
			case 21:
				obj.ServerLog = reader.ReadBoolean();
				break;
			case 22:
				obj.GUINames = reader.ReadBoolean();
				break;
			case 23:
				obj.ShowLocalizationKeys = reader.ReadBoolean();
				break;
			case 25:
				obj.HighMysterySpawnRate = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.DebugSettingsData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the root object: a version, the list of accounts with each account nested in full,
	/// purchases as flat strings, counters and flags, and seven social sub-messages at fields 28 to
	/// 34. Numbers 2 to 3 and 20 to 37 are used, and 4 to 19, 23, 24 and 27 are never written.
	/// </summary>
	private static void Write(TrollsModel.GameProgressData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.GameProgressData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.GameProgressData), obj.GetType());
		}
		int version = obj.Version;
		if (version != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(version, writer);
		}
		// Each account carries its own cards, dictionaries and quests, so this loop produces
		// sub-messages nested up to three levels deep below the root.
		List<TrollsModel.AccountData> accounts = obj.Accounts;
		if (accounts != null)
		{
			foreach (TrollsModel.AccountData account in accounts)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(account, writer);
				Write(account, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		List<string> nonConsumablePurchases = obj.NonConsumablePurchases;
		if (nonConsumablePurchases != null)
		{
			foreach (string purchase in nonConsumablePurchases)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				ProtoWriter.WriteString(purchase, writer);
			}
		}
		int accountIndex = obj.AccountIndex;
		if (accountIndex != 0)
		{
			ProtoWriter.WriteFieldHeader(20, WireType.Variant, writer);
			ProtoWriter.WriteInt32(accountIndex, writer);
		}
		bool premiumShopItemPurchased = obj.PremiumShopItemPurchased;
		if (premiumShopItemPurchased)
		{
			ProtoWriter.WriteFieldHeader(21, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(premiumShopItemPurchased, writer);
		}
		bool askedForReview = obj.AskedForReview;
		if (askedForReview)
		{
			ProtoWriter.WriteFieldHeader(22, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(askedForReview, writer);
		}
		bool checkedForInvites = obj.CheckedForInvites;
		if (checkedForInvites)
		{
			ProtoWriter.WriteFieldHeader(25, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(checkedForInvites, writer);
		}
		int inviteRewardsAcceptedCount = obj.InviteRewardsAcceptedCount;
		if (inviteRewardsAcceptedCount != 0)
		{
			ProtoWriter.WriteFieldHeader(26, WireType.Variant, writer);
			ProtoWriter.WriteInt32(inviteRewardsAcceptedCount, writer);
		}
		// The helper skips a null member, so each call either writes its field number once or
		// writes nothing.
		WriteSocial(28, obj.Twitter, writer);
		WriteSocial(29, obj.Facebook, writer);
		WriteSocial(30, obj.GameCenter, writer);
		WriteSocial(31, obj.Everyplay, writer);
		WriteSocial(32, obj.Google, writer);
		WriteSocial(33, obj.Amazon, writer);
		WriteSocial(34, obj.Windows, writer);
		bool askedForFacebookLike = obj.AskedForFacebookLike;
		if (askedForFacebookLike)
		{
			ProtoWriter.WriteFieldHeader(35, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(askedForFacebookLike, writer);
		}
		bool isPremium = obj.IsPremium;
		if (isPremium)
		{
			ProtoWriter.WriteFieldHeader(36, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(isPremium, writer);
		}
		string clientVersion = obj.ClientVersion;
		if (clientVersion != null)
		{
			ProtoWriter.WriteFieldHeader(37, WireType.String, writer);
			ProtoWriter.WriteString(clientVersion, writer);
		}
	}

	/// <summary>
	/// Skips a null social member entirely. A non-null one, even with every member at its default,
	/// is written as a header followed by an empty sub-message, and that reads back as a default
	/// instance rather than null.
	/// </summary>
	private static void WriteSocial(int fieldNumber, TrollsModel.SocialData social, ProtoWriter writer)
	{
		if (social != null)
		{
			ProtoWriter.WriteFieldHeader(fieldNumber, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(social, writer);
			Write(social, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Brackets the nested read with StartSubItem and EndSubItem so the inner loop stops at the
	/// sub-message's length instead of running on into the parent's fields. The current value is
	/// passed in, so a repeated occurrence of the same field merges into the instance the first one
	/// created.
	/// </summary>
	private static TrollsModel.SocialData ReadSocial(TrollsModel.SocialData social, ProtoReader reader)
	{
		SubItemToken token = ProtoReader.StartSubItem(reader);
		social = Read(social, reader);
		ProtoReader.EndSubItem(token, reader);
		return social;
	}

	private static TrollsModel.GameProgressData Read(TrollsModel.GameProgressData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.GameProgressData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Version = reader.ReadInt32();
				break;
			case 2:
			{
				List<TrollsModel.AccountData> accounts = obj.Accounts;
				List<TrollsModel.AccountData> original = accounts;
				if (accounts == null)
				{
					accounts = new List<TrollsModel.AccountData>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					// Each account is read from null and appended. A stream with two separate
					// field 2 runs still ends with all accounts in one list, in wire order.
					TrollsModel.AccountData account = Read((TrollsModel.AccountData)null, reader);
					ProtoReader.EndSubItem(token, reader);
					accounts.Add(account);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != accounts)
				{
					obj.Accounts = accounts;
				}
				break;
			}
			case 3:
			{
				// Purchase identifiers are appended, so reading into an existing progress object
				// adds to its list and never removes entries.
				List<string> nonConsumablePurchases = obj.NonConsumablePurchases;
				List<string> original = nonConsumablePurchases;
				if (nonConsumablePurchases == null)
				{
					nonConsumablePurchases = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					nonConsumablePurchases.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != nonConsumablePurchases)
				{
					obj.NonConsumablePurchases = nonConsumablePurchases;
				}
				break;
			}
			case 20:
				obj.AccountIndex = reader.ReadInt32();
				break;
			case 21:
				obj.PremiumShopItemPurchased = reader.ReadBoolean();
				break;
			case 22:
				obj.AskedForReview = reader.ReadBoolean();
				break;
			case 25:
				obj.CheckedForInvites = reader.ReadBoolean();
				break;
			case 26:
				obj.InviteRewardsAcceptedCount = reader.ReadInt32();
				break;
			case 28:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Twitter, reader);
				if (social != null)
				{
					obj.Twitter = social;
				}
				break;
			}
			case 29:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Facebook, reader);
				if (social != null)
				{
					obj.Facebook = social;
				}
				break;
			}
			case 30:
			{
				TrollsModel.SocialData social = ReadSocial(obj.GameCenter, reader);
				if (social != null)
				{
					obj.GameCenter = social;
				}
				break;
			}
			case 31:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Everyplay, reader);
				if (social != null)
				{
					obj.Everyplay = social;
				}
				break;
			}
			case 32:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Google, reader);
				if (social != null)
				{
					obj.Google = social;
				}
				break;
			}
			case 33:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Amazon, reader);
				if (social != null)
				{
					obj.Amazon = social;
				}
				break;
			}
			case 34:
			{
				TrollsModel.SocialData social = ReadSocial(obj.Windows, reader);
				if (social != null)
				{
					obj.Windows = social;
				}
				break;
			}
			case 35:
				obj.AskedForFacebookLike = reader.ReadBoolean();
				break;
			case 36:
				obj.IsPremium = reader.ReadBoolean();
				break;
			case 37:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.ClientVersion = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.GameProgressData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Two fields. The flag is written only when true, and the attempt count only when it is
	/// non-zero.
	/// </summary>
	private static void Write(TrollsModel.LevelData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.LevelData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.LevelData), obj.GetType());
		}
		bool completedWithMaxTwoHacks = obj.CompletedWithMaxTwoHacks;
		if (completedWithMaxTwoHacks)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(completedWithMaxTwoHacks, writer);
		}
		int attempts = obj.Attempts;
		if (attempts != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(attempts, writer);
		}
	}

	private static TrollsModel.LevelData Read(TrollsModel.LevelData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.LevelData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.CompletedWithMaxTwoHacks = reader.ReadBoolean();
				break;
			case 2:
				obj.Attempts = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.LevelData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Field numbers start at 3. Volumes are Fixed32 singles, and a volume of exactly 0 is not
	/// written, so a zero volume comes back as the constructor's value after a round trip.
	/// </summary>
	private static void Write(TrollsModel.LocalSettingsData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.LocalSettingsData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.LocalSettingsData), obj.GetType());
		}
		TrollsModel.DebugSettingsData debug = obj.Debug;
		if (debug != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(debug, writer);
			Write(debug, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		float musicVolume = obj.MusicVolume;
		if (musicVolume != 0f)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(musicVolume, writer);
		}
		float soundVolume = obj.SoundVolume;
		if (soundVolume != 0f)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(soundVolume, writer);
		}
		bool vibrate = obj.Vibrate;
		if (vibrate)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(vibrate, writer);
		}
		string language = obj.Language;
		if (language != null)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.String, writer);
			ProtoWriter.WriteString(language, writer);
		}
	}

	private static TrollsModel.LocalSettingsData Read(TrollsModel.LocalSettingsData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.LocalSettingsData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 3:
			{
				// The current debug settings are passed in, so incoming flags are merged into them
				// rather than replacing the whole object.
				TrollsModel.DebugSettingsData debug = obj.Debug;
				SubItemToken token = ProtoReader.StartSubItem(reader);
				debug = Read(debug, reader);
				ProtoReader.EndSubItem(token, reader);
				if (debug != null)
				{
					obj.Debug = debug;
				}
				break;
			}
			case 4:
				obj.MusicVolume = reader.ReadSingle();
				break;
			case 5:
				obj.SoundVolume = reader.ReadSingle();
				break;
			case 6:
				obj.Vibrate = reader.ReadBoolean();
				break;
			case 7:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Language = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.LocalSettingsData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Two strings, a flag and a 64-bit varint. BonusGainedTime uses WriteInt64 with no zigzag
	/// step, so a negative value would take ten bytes.
	/// </summary>
	private static void Write(TrollsModel.SocialData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.SocialData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.SocialData), obj.GetType());
		}
		string id = obj.Id;
		if (id != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(id, writer);
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		bool connected = obj.Connected;
		if (connected)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(connected, writer);
		}
		long bonusGainedTime = obj.BonusGainedTime;
		if (bonusGainedTime != 0L)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt64(bonusGainedTime, writer);
		}
	}

	private static TrollsModel.SocialData Read(TrollsModel.SocialData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.SocialData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Id = text;
				}
				break;
			}
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 3:
				obj.Connected = reader.ReadBoolean();
				break;
			case 4:
				obj.BonusGainedTime = reader.ReadInt64();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.SocialData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Field 4 is never written. The two times are 64-bit varints, the stage names are flat
	/// repeated strings at field 8, and Progress is a Fixed32 single that is omitted at 0f.
	/// </summary>
	private static void Write(TrollsModel.QuestData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.QuestData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.QuestData), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		float progress = obj.Progress;
		if (progress != 0f)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Fixed32, writer);
			ProtoWriter.WriteSingle(progress, writer);
		}
		bool isRewardGiven = obj.IsRewardGiven;
		if (isRewardGiven)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(isRewardGiven, writer);
		}
		string viking = obj.Viking;
		if (viking != null)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.String, writer);
			ProtoWriter.WriteString(viking, writer);
		}
		long createdTime = obj.CreatedTime;
		if (createdTime != 0L)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, writer);
			ProtoWriter.WriteInt64(createdTime, writer);
		}
		long completedTime = obj.CompletedTime;
		if (completedTime != 0L)
		{
			ProtoWriter.WriteFieldHeader(7, WireType.Variant, writer);
			ProtoWriter.WriteInt64(completedTime, writer);
		}
		List<string> stages = obj.Stages;
		if (stages != null)
		{
			foreach (string stage in stages)
			{
				ProtoWriter.WriteFieldHeader(8, WireType.String, writer);
				ProtoWriter.WriteString(stage, writer);
			}
		}
		string card = obj.Card;
		if (card != null)
		{
			ProtoWriter.WriteFieldHeader(9, WireType.String, writer);
			ProtoWriter.WriteString(card, writer);
		}
	}

	private static TrollsModel.QuestData Read(TrollsModel.QuestData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.QuestData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 2:
				obj.Progress = reader.ReadSingle();
				break;
			case 3:
				obj.IsRewardGiven = reader.ReadBoolean();
				break;
			case 5:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Viking = text;
				}
				break;
			}
			case 6:
				obj.CreatedTime = reader.ReadInt64();
				break;
			case 7:
				obj.CompletedTime = reader.ReadInt64();
				break;
			case 8:
			{
				// Stage names append to any list the quest already holds, using the same
				// same-number run reading as the other repeated fields.
				List<string> stages = obj.Stages;
				List<string> original = stages;
				if (stages == null)
				{
					stages = new List<string>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					stages.Add(reader.ReadString());
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != stages)
				{
					obj.Stages = stages;
				}
				break;
			}
			case 9:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Card = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.QuestData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Writes the rule set: a version, then upgrades and buildings as name-keyed dictionaries, each
	/// entry nesting a full rule message.
	/// </summary>
	private static void Write(TrollsModel.GameRules obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.GameRules))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.GameRules), obj.GetType());
		}
		int version = obj.Version;
		if (version != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(version, writer);
		}
		Dictionary<string, TrollsModel.UpgradeRule> upgrades = obj.Upgrades;
		if (upgrades != null)
		{
			foreach (KeyValuePair<string, TrollsModel.UpgradeRule> pair in upgrades)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		Dictionary<string, TrollsModel.BuildingRule> buildings = obj.Buildings;
		if (buildings != null)
		{
			foreach (KeyValuePair<string, TrollsModel.BuildingRule> pair in buildings)
			{
				ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(null, writer);
				Write(pair, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
	}

	private static TrollsModel.GameRules Read(TrollsModel.GameRules obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.GameRules();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Version = reader.ReadInt32();
				break;
			case 2:
			{
				// Upgrade rules are keyed by name. A repeated name anywhere in the stream, or one
				// already in a caller-supplied dictionary, makes the add throw.
				Dictionary<string, TrollsModel.UpgradeRule> upgrades = obj.Upgrades;
				Dictionary<string, TrollsModel.UpgradeRule> original = upgrades;
				if (upgrades == null)
				{
					upgrades = new Dictionary<string, TrollsModel.UpgradeRule>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, TrollsModel.UpgradeRule> pair = Read(default(KeyValuePair<string, TrollsModel.UpgradeRule>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, TrollsModel.UpgradeRule>>)upgrades).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != upgrades)
				{
					obj.Upgrades = upgrades;
				}
				break;
			}
			case 3:
			{
				// Building rules follow the same entry layout and duplicate-key behaviour as the
				// upgrades above.
				Dictionary<string, TrollsModel.BuildingRule> buildings = obj.Buildings;
				Dictionary<string, TrollsModel.BuildingRule> original = buildings;
				if (buildings == null)
				{
					buildings = new Dictionary<string, TrollsModel.BuildingRule>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					KeyValuePair<string, TrollsModel.BuildingRule> pair = Read(default(KeyValuePair<string, TrollsModel.BuildingRule>), reader);
					ProtoReader.EndSubItem(token, reader);
					((ICollection<KeyValuePair<string, TrollsModel.BuildingRule>>)buildings).Add(pair);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != buildings)
				{
					obj.Buildings = buildings;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.GameRules();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Two integer fields. A level whose two values are both 0 produces an empty sub-message.
	/// </summary>
	private static void Write(TrollsModel.BuildingLevelRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.BuildingLevelRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.BuildingLevelRule), obj.GetType());
		}
		int currencyPerSecond = obj.CurrencyPerSecond;
		if (currencyPerSecond != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(currencyPerSecond, writer);
		}
		int currencyCapacity = obj.CurrencyCapacity;
		if (currencyCapacity != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(currencyCapacity, writer);
		}
	}

	private static TrollsModel.BuildingLevelRule Read(TrollsModel.BuildingLevelRule obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.BuildingLevelRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.CurrencyPerSecond = reader.ReadInt32();
				break;
			case 2:
				obj.CurrencyCapacity = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.BuildingLevelRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Hit points and damage as fields 1 and 2, each omitted when 0.
	/// </summary>
	private static void Write(TrollsModel.UnitLevelRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.UnitLevelRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.UnitLevelRule), obj.GetType());
		}
		int hitPoints = obj.HitPoints;
		if (hitPoints != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(hitPoints, writer);
		}
		int damage = obj.Damage;
		if (damage != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(damage, writer);
		}
	}

	private static TrollsModel.UnitLevelRule Read(TrollsModel.UnitLevelRule obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.UnitLevelRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.HitPoints = reader.ReadInt32();
				break;
			case 2:
				obj.Damage = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.UnitLevelRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Five fields. RequiresUpgrade is the only string and is omitted when null; the other four
	/// follow the usual skip-on-default rule.
	/// </summary>
	private static void Write(TrollsModel.UpgradeLevelRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.UpgradeLevelRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.UpgradeLevelRule), obj.GetType());
		}
		int goldCost = obj.GoldCost;
		if (goldCost != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(goldCost, writer);
		}
		int upgradeTime = obj.UpgradeTime;
		if (upgradeTime != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(upgradeTime, writer);
		}
		bool freeSpeedup = obj.FreeSpeedup;
		if (freeSpeedup)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(freeSpeedup, writer);
		}
		string requiresUpgrade = obj.RequiresUpgrade;
		if (requiresUpgrade != null)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.String, writer);
			ProtoWriter.WriteString(requiresUpgrade, writer);
		}
		int requiresLevel = obj.RequiresLevel;
		if (requiresLevel != 0)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteInt32(requiresLevel, writer);
		}
	}

	private static TrollsModel.UpgradeLevelRule Read(TrollsModel.UpgradeLevelRule obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.UpgradeLevelRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.GoldCost = reader.ReadInt32();
				break;
			case 2:
				obj.UpgradeTime = reader.ReadInt32();
				break;
			case 3:
				obj.FreeSpeedup = reader.ReadBoolean();
				break;
			case 4:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.RequiresUpgrade = text;
				}
				break;
			}
			case 5:
				obj.RequiresLevel = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.UpgradeLevelRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Each level rule is written in list order under field 2. Readers append them in wire order,
	/// so list positions are kept across a round trip.
	/// </summary>
	private static void Write(TrollsModel.UpgradeRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.UpgradeRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.UpgradeRule), obj.GetType());
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		List<TrollsModel.UpgradeLevelRule> levels = obj.Levels;
		if (levels != null)
		{
			foreach (TrollsModel.UpgradeLevelRule level in levels)
			{
				ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(level, writer);
				Write(level, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		string building = obj.Building;
		if (building != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(building, writer);
		}
	}

	private static TrollsModel.UpgradeRule Read(TrollsModel.UpgradeRule obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.UpgradeRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 2:
			{
				// Level rules are read from null one by one and appended, so an existing list on a
				// caller-supplied rule grows rather than being replaced.
				List<TrollsModel.UpgradeLevelRule> levels = obj.Levels;
				List<TrollsModel.UpgradeLevelRule> original = levels;
				if (levels == null)
				{
					levels = new List<TrollsModel.UpgradeLevelRule>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					TrollsModel.UpgradeLevelRule level = Read((TrollsModel.UpgradeLevelRule)null, reader);
					ProtoReader.EndSubItem(token, reader);
					levels.Add(level);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != levels)
				{
					obj.Levels = levels;
				}
				break;
			}
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Building = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.UpgradeRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// An upgrade name and a level number as fields 1 and 2.
	/// </summary>
	private static void Write(TrollsModel.UpgradeUnlockRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.UpgradeUnlockRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.UpgradeUnlockRule), obj.GetType());
		}
		string upgradeName = obj.UpgradeName;
		if (upgradeName != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(upgradeName, writer);
		}
		int level = obj.Level;
		if (level != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(level, writer);
		}
	}

	private static TrollsModel.UpgradeUnlockRule Read(TrollsModel.UpgradeUnlockRule obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.UpgradeUnlockRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.UpgradeName = text;
				}
				break;
			}
			case 2:
				obj.Level = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.UpgradeUnlockRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Unlike the other integer members, the value is written even when it is 0, so every entry
	/// carries field 2. Example: the pair with key "a" and value 0 becomes field 1 holding "a",
	/// followed by field 2 holding 0. A null key is left out.
	/// </summary>
	private static void Write(KeyValuePair<string, int> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		int value = pair.Value;
		ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
		ProtoWriter.WriteInt32(value, writer);
	}

	/// <summary>
	/// Starts from the pair it is given, normally the default one, so a field that never arrives
	/// leaves a null key or a zero value. A KeyValuePair cannot be changed, so the fields are
	/// collected in locals and a new pair is built after the loop. NoteObject is not called because
	/// a struct has no identity to track.
	/// </summary>
	private static KeyValuePair<string, int> Read(KeyValuePair<string, int> pair, ProtoReader reader)
	{
		string key = pair.Key;
		int value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
				value = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, int>(key, value);
		return pair;
	}

	/// <summary>
	/// The key is a flat string and the value a nested AchievementData message. A null value is
	/// left out, and such an entry then reads back with a null value.
	/// </summary>
	private static void Write(KeyValuePair<string, TrollsModel.AchievementData> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		TrollsModel.AchievementData value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// The value sub-message is read into the current value. Since a default pair starts with null,
	/// a fresh AchievementData is created, and if field 2 appears twice, the second occurrence
	/// merges into the first.
	/// </summary>
	private static KeyValuePair<string, TrollsModel.AchievementData> Read(KeyValuePair<string, TrollsModel.AchievementData> pair, ProtoReader reader)
	{
		string key = pair.Key;
		TrollsModel.AchievementData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.AchievementData achievement = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (achievement != null)
				{
					value = achievement;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, TrollsModel.AchievementData>(key, value);
		return pair;
	}

	/// <summary>
	/// Both halves are messages, so each gets its own StartSubItem and EndSubItem pair inside the
	/// entry's bracket.
	/// </summary>
	private static void Write(KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> pair, ProtoWriter writer)
	{
		TrollsModel.LeaderboardId key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(key, writer);
			Write(key, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
		TrollsModel.HighscoreData value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Key and value are each read from the pair's current contents. Field 1 builds a
	/// LeaderboardId, and a missing field 1 leaves the key null.
	/// </summary>
	private static KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> Read(KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData> pair, ProtoReader reader)
	{
		TrollsModel.LeaderboardId key = pair.Key;
		TrollsModel.HighscoreData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.LeaderboardId leaderboardId = Read(key, reader);
				ProtoReader.EndSubItem(token, reader);
				if (leaderboardId != null)
				{
					key = leaderboardId;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.HighscoreData highscore = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (highscore != null)
				{
					value = highscore;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>(key, value);
		return pair;
	}

	/// <summary>
	/// Field 1 is never written. The flag is field 2 and the name is field 3.
	/// </summary>
	private static void Write(TrollsModel.ShopItemData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.ShopItemData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.ShopItemData), obj.GetType());
		}
		bool viewed = obj.Viewed;
		if (viewed)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(viewed, writer);
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
	}

	private static TrollsModel.ShopItemData Read(TrollsModel.ShopItemData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.ShopItemData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 2:
				obj.Viewed = reader.ReadBoolean();
				break;
			case 3:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.ShopItemData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Same shape as the achievement entry: a string key at 1 and a nested LevelData value at 2.
	/// </summary>
	private static void Write(KeyValuePair<string, TrollsModel.LevelData> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		TrollsModel.LevelData value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// A level entry whose value field is missing keeps a null value, because nothing else creates
	/// one.
	/// </summary>
	private static KeyValuePair<string, TrollsModel.LevelData> Read(KeyValuePair<string, TrollsModel.LevelData> pair, ProtoReader reader)
	{
		string key = pair.Key;
		TrollsModel.LevelData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.LevelData levelData = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (levelData != null)
				{
					value = levelData;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, TrollsModel.LevelData>(key, value);
		return pair;
	}

	/// <summary>
	/// Five fields. TimeStarted is a 64-bit varint, and the view count and duration are 32-bit
	/// varints; each is omitted at 0.
	/// </summary>
	private static void Write(TrollsModel.OfferData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.OfferData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.OfferData), obj.GetType());
		}
		long timeStarted = obj.TimeStarted;
		if (timeStarted != 0L)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt64(timeStarted, writer);
		}
		string name = obj.Name;
		if (name != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(name, writer);
		}
		int viewCount = obj.ViewCount;
		if (viewCount != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteInt32(viewCount, writer);
		}
		int duration = obj.Duration;
		if (duration != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt32(duration, writer);
		}
		bool active = obj.Active;
		if (active)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, writer);
			ProtoWriter.WriteBoolean(active, writer);
		}
	}

	private static TrollsModel.OfferData Read(TrollsModel.OfferData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.OfferData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.TimeStarted = reader.ReadInt64();
				break;
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.Name = text;
				}
				break;
			}
			case 3:
				obj.ViewCount = reader.ReadInt32();
				break;
			case 4:
				obj.Duration = reader.ReadInt32();
				break;
			case 5:
				obj.Active = reader.ReadBoolean();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.OfferData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// A string key at 1 and a nested HordeData value at 2, each omitted when null.
	/// </summary>
	private static void Write(KeyValuePair<string, TrollsModel.HordeData> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		TrollsModel.HordeData value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Builds the horde entry from locals once the sub-message ends, with the same null-key and
	/// merge behaviour as the other pair readers.
	/// </summary>
	private static KeyValuePair<string, TrollsModel.HordeData> Read(KeyValuePair<string, TrollsModel.HordeData> pair, ProtoReader reader)
	{
		string key = pair.Key;
		TrollsModel.HordeData value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.HordeData hordeData = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (hordeData != null)
				{
					value = hordeData;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, TrollsModel.HordeData>(key, value);
		return pair;
	}

	/// <summary>
	/// Used when the enum itself is the value serialized under key 27. It writes the integer as
	/// field 1 with the same 0 to 3 range check as the member writer. Unlike the member writer, it
	/// does not skip the zero value.
	/// </summary>
	private static void Write(TrollsModel.AchievementData.AchievementState state, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		int stateValue = (int)state;
		if (stateValue >= 0 && stateValue <= 3)
		{
			ProtoWriter.WriteInt32(stateValue, writer);
		}
		else
		{
			ProtoWriter.ThrowEnumException(writer, state);
		}
	}

	/// <summary>
	/// Ignores the state passed in and reads one varint from the reader's current position. It
	/// returns the cast value when that value is from 0 to 3. The return after ThrowEnumException
	/// is reached only if that call comes back without raising.
	/// </summary>
	private static TrollsModel.AchievementData.AchievementState Read(TrollsModel.AchievementData.AchievementState state, ProtoReader reader)
	{
		int stateValue = reader.ReadInt32();
		if (stateValue >= 0 && stateValue <= 3)
		{
			return (TrollsModel.AchievementData.AchievementState)stateValue;
		}
		reader.ThrowEnumException(typeof(TrollsModel.AchievementData.AchievementState), stateValue);
		return default(TrollsModel.AchievementData.AchievementState);
	}

	/// <summary>
	/// Standalone form for key 28. It writes field 1 even for the zero value, and checks against
	/// the narrower range 0 to 1.
	/// </summary>
	private static void Write(TrollsModel.AppRequestData.AppRequestType type, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		int typeValue = (int)type;
		if (typeValue >= 0 && typeValue <= 1)
		{
			ProtoWriter.WriteInt32(typeValue, writer);
		}
		else
		{
			ProtoWriter.ThrowEnumException(writer, type);
		}
	}

	/// <summary>
	/// Reads one varint and accepts only 0 or 1. Any other integer goes to the enum error.
	/// </summary>
	private static TrollsModel.AppRequestData.AppRequestType Read(TrollsModel.AppRequestData.AppRequestType type, ProtoReader reader)
	{
		int typeValue = reader.ReadInt32();
		if (typeValue >= 0 && typeValue <= 1)
		{
			return (TrollsModel.AppRequestData.AppRequestType)typeValue;
		}
		reader.ThrowEnumException(typeof(TrollsModel.AppRequestData.AppRequestType), typeValue);
		return default(TrollsModel.AppRequestData.AppRequestType);
	}

	/// <summary>
	/// A name key at 1 and a nested UpgradeRule at 2. The rule's own levels list nests one level
	/// further inside it.
	/// </summary>
	private static void Write(KeyValuePair<string, TrollsModel.UpgradeRule> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		TrollsModel.UpgradeRule value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// A repeated field 2 inside one entry merges into the same UpgradeRule, so its level lists
	/// concatenate rather than replace each other.
	/// </summary>
	private static KeyValuePair<string, TrollsModel.UpgradeRule> Read(KeyValuePair<string, TrollsModel.UpgradeRule> pair, ProtoReader reader)
	{
		string key = pair.Key;
		TrollsModel.UpgradeRule value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.UpgradeRule upgradeRule = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (upgradeRule != null)
				{
					value = upgradeRule;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, TrollsModel.UpgradeRule>(key, value);
		return pair;
	}

	/// <summary>
	/// A name key at 1 and a nested BuildingRule at 2. The rule's levels and currency are written
	/// inside the value's bracket.
	/// </summary>
	private static void Write(KeyValuePair<string, TrollsModel.BuildingRule> pair, ProtoWriter writer)
	{
		string key = pair.Key;
		if (key != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(key, writer);
		}
		TrollsModel.BuildingRule value = pair.Value;
		if (value != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			SubItemToken token = ProtoWriter.StartSubItem(value, writer);
			Write(value, writer);
			ProtoWriter.EndSubItem(token, writer);
		}
	}

	/// <summary>
	/// Same merge behaviour as the upgrade entry reader, applied to BuildingRule values.
	/// </summary>
	private static KeyValuePair<string, TrollsModel.BuildingRule> Read(KeyValuePair<string, TrollsModel.BuildingRule> pair, ProtoReader reader)
	{
		string key = pair.Key;
		TrollsModel.BuildingRule value = pair.Value;
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					key = text;
				}
				break;
			}
			case 2:
			{
				SubItemToken token = ProtoReader.StartSubItem(reader);
				TrollsModel.BuildingRule buildingRule = Read(value, reader);
				ProtoReader.EndSubItem(token, reader);
				if (buildingRule != null)
				{
					value = buildingRule;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		pair = new KeyValuePair<string, TrollsModel.BuildingRule>(key, value);
		return pair;
	}

	/// <summary>
	/// Two strings, each omitted when null. A LeaderboardId with both values null produces an empty
	/// sub-message, which reads back as a default instance.
	/// </summary>
	private static void Write(TrollsModel.LeaderboardId obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.LeaderboardId))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.LeaderboardId), obj.GetType());
		}
		string leaderboardName = obj.LeaderboardName;
		if (leaderboardName != null)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
			ProtoWriter.WriteString(leaderboardName, writer);
		}
		string levelName = obj.LevelName;
		if (levelName != null)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.String, writer);
			ProtoWriter.WriteString(levelName, writer);
		}
	}

	private static TrollsModel.LeaderboardId Read(TrollsModel.LeaderboardId obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.LeaderboardId();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.LeaderboardName = text;
				}
				break;
			}
			case 2:
			{
				string text = reader.ReadString();
				if (text != null)
				{
					obj.LevelName = text;
				}
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.LeaderboardId();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// A single integer score. A score of 0 produces an empty message.
	/// </summary>
	private static void Write(TrollsModel.HighscoreData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.HighscoreData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.HighscoreData), obj.GetType());
		}
		int intScore = obj.IntScore;
		if (intScore != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(intScore, writer);
		}
	}

	private static TrollsModel.HighscoreData Read(TrollsModel.HighscoreData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.HighscoreData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.IntScore = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.HighscoreData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Four integer fields, each omitted at 0. Seed takes ten bytes on the wire whenever it is
	/// negative, because no zigzag step is applied.
	/// </summary>
	private static void Write(TrollsModel.HordeData obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.HordeData))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.HordeData), obj.GetType());
		}
		int round = obj.Round;
		if (round != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
			ProtoWriter.WriteInt32(round, writer);
		}
		int seed = obj.Seed;
		if (seed != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			ProtoWriter.WriteInt32(seed, writer);
		}
		int maxRound = obj.MaxRound;
		if (maxRound != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, writer);
			ProtoWriter.WriteInt32(maxRound, writer);
		}
		int hordePower = obj.HordePower;
		if (hordePower != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, writer);
			ProtoWriter.WriteInt32(hordePower, writer);
		}
	}

	private static TrollsModel.HordeData Read(TrollsModel.HordeData obj, ProtoReader reader)
	{
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.HordeData();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
				obj.Round = reader.ReadInt32();
				break;
			case 2:
				obj.Seed = reader.ReadInt32();
				break;
			case 3:
				obj.MaxRound = reader.ReadInt32();
				break;
			case 4:
				obj.HordePower = reader.ReadInt32();
				break;
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.HordeData();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Each level rule is written in list order under field 1. The currency goes under field 2,
	/// range checked against 0 to 3 and omitted at the zero value.
	/// </summary>
	private static void Write(TrollsModel.BuildingRule obj, ProtoWriter writer)
	{
		if (obj.GetType() != typeof(TrollsModel.BuildingRule))
		{
			ThrowUnexpectedSubtype(typeof(TrollsModel.BuildingRule), obj.GetType());
		}
		List<TrollsModel.BuildingLevelRule> levels = obj.Levels;
		if (levels != null)
		{
			foreach (TrollsModel.BuildingLevelRule level in levels)
			{
				ProtoWriter.WriteFieldHeader(1, WireType.String, writer);
				SubItemToken token = ProtoWriter.StartSubItem(level, writer);
				Write(level, writer);
				ProtoWriter.EndSubItem(token, writer);
			}
		}
		TrollsModel.Currency currency = obj.Currency;
		if (currency != default(TrollsModel.Currency))
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, writer);
			int currencyValue = (int)currency;
			if (currencyValue >= 0 && currencyValue <= 3)
			{
				ProtoWriter.WriteInt32(currencyValue, writer);
			}
			else
			{
				ProtoWriter.ThrowEnumException(writer, currency);
			}
		}
	}

	private static TrollsModel.BuildingRule Read(TrollsModel.BuildingRule obj, ProtoReader reader)
	{
		// The currency local starts at zero and is stored only after passing the 0 to 3 check in
		// field 2.
		TrollsModel.Currency currency = default(TrollsModel.Currency);
		int field;
		while ((field = reader.ReadFieldHeader()) > 0)
		{
			if (obj == null)
			{
				obj = new TrollsModel.BuildingRule();
				ProtoReader.NoteObject(obj, reader);
			}
			switch (field)
			{
			case 1:
			{
				// Level rules are appended in wire order, so a rule read into an existing
				// BuildingRule keeps its earlier levels ahead of the new ones.
				List<TrollsModel.BuildingLevelRule> levels = obj.Levels;
				List<TrollsModel.BuildingLevelRule> original = levels;
				if (levels == null)
				{
					levels = new List<TrollsModel.BuildingLevelRule>();
				}
				int fieldNumber = reader.FieldNumber;
				do
				{
					SubItemToken token = ProtoReader.StartSubItem(reader);
					TrollsModel.BuildingLevelRule level = Read((TrollsModel.BuildingLevelRule)null, reader);
					ProtoReader.EndSubItem(token, reader);
					levels.Add(level);
				}
				while (reader.TryReadFieldHeader(fieldNumber));
				if (original != levels)
				{
					obj.Levels = levels;
				}
				break;
			}
			case 2:
			{
				int currencyValue = reader.ReadInt32();
				if (currencyValue >= 0 && currencyValue <= 3)
				{
					currency = (TrollsModel.Currency)currencyValue;
				}
				else
				{
					reader.ThrowEnumException(typeof(TrollsModel.Currency), currencyValue);
				}
				obj.Currency = currency;
				break;
			}
			default:
				reader.SkipField();
				break;
			}
		}
		if (obj == null)
		{
			obj = new TrollsModel.BuildingRule();
			ProtoReader.NoteObject(obj, reader);
		}
		return obj;
	}

	/// <summary>
	/// Standalone form for key 35. It always writes field 1, including for the zero value, after
	/// the 0 to 3 range check.
	/// </summary>
	private static void Write(TrollsModel.Currency currency, ProtoWriter writer)
	{
		ProtoWriter.WriteFieldHeader(1, WireType.Variant, writer);
		int currencyValue = (int)currency;
		if (currencyValue >= 0 && currencyValue <= 3)
		{
			ProtoWriter.WriteInt32(currencyValue, writer);
		}
		else
		{
			ProtoWriter.ThrowEnumException(writer, currency);
		}
	}

	/// <summary>
	/// Reads one varint, accepts 0 to 3, and sends anything else to the enum error.
	/// </summary>
	private static TrollsModel.Currency Read(TrollsModel.Currency currency, ProtoReader reader)
	{
		int currencyValue = reader.ReadInt32();
		if (currencyValue >= 0 && currencyValue <= 3)
		{
			return (TrollsModel.Currency)currencyValue;
		}
		reader.ThrowEnumException(typeof(TrollsModel.Currency), currencyValue);
		return default(TrollsModel.Currency);
	}

	/// <summary>
	/// Returns the table's key for an exact type match, or -1 to signal that this model does not
	/// handle the type. The lookup is by exact Type, so a subclass of a listed type, or a generic
	/// pairing not listed such as KeyValuePair&lt;string, string&gt;, gets -1.
	/// </summary>
	protected override int GetKeyImpl(Type type)
	{
		int result;
		if (knownTypes.TryGetValue(type, out result))
		{
			return result;
		}
		return -1;
	}

	/// <summary>
	/// Dispatches on the key from GetKeyImpl and casts value to the matching type. A key outside 0
	/// to 35 matches no case and writes nothing, with no error.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		switch (key)
		{
		case 0:
			Write(value, dest);
			break;
		case 1:
			Write((TrollsModel.AccountData)value, dest);
			break;
		case 2:
			Write((TrollsModel.AchievementData)value, dest);
			break;
		case 3:
			Write((TrollsModel.GooglePlayVerificationRequest)value, dest);
			break;
		case 4:
			Write((TrollsModel.IOSVerificationRequest)value, dest);
			break;
		case 5:
			Write((TrollsModel.VerificationResponse)value, dest);
			break;
		case 6:
			Write((TrollsModel.AppRequestData)value, dest);
			break;
		case 7:
			Write((TrollsModel.CardData)value, dest);
			break;
		case 8:
			Write((TrollsModel.DebugSettingsData)value, dest);
			break;
		case 9:
			Write((TrollsModel.GameProgressData)value, dest);
			break;
		case 10:
			Write((TrollsModel.LevelData)value, dest);
			break;
		case 11:
			Write((TrollsModel.LocalSettingsData)value, dest);
			break;
		case 12:
			Write((TrollsModel.SocialData)value, dest);
			break;
		case 13:
			Write((TrollsModel.QuestData)value, dest);
			break;
		case 14:
			Write((TrollsModel.GameRules)value, dest);
			break;
		case 15:
			Write((TrollsModel.BuildingLevelRule)value, dest);
			break;
		case 16:
			Write((TrollsModel.UnitLevelRule)value, dest);
			break;
		case 17:
			Write((TrollsModel.UpgradeLevelRule)value, dest);
			break;
		case 18:
			Write((TrollsModel.UpgradeRule)value, dest);
			break;
		case 19:
			Write((TrollsModel.UpgradeUnlockRule)value, dest);
			break;
		case 20:
			// The pair and enum cases unbox, so value must be a boxed instance of exactly that
			// type; unboxing any other type throws InvalidCastException.
			Write((KeyValuePair<string, int>)value, dest);
			break;
		case 21:
			Write((KeyValuePair<string, TrollsModel.AchievementData>)value, dest);
			break;
		case 22:
			Write((KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>)value, dest);
			break;
		case 23:
			Write((TrollsModel.ShopItemData)value, dest);
			break;
		case 24:
			Write((KeyValuePair<string, TrollsModel.LevelData>)value, dest);
			break;
		case 25:
			Write((TrollsModel.OfferData)value, dest);
			break;
		case 26:
			Write((KeyValuePair<string, TrollsModel.HordeData>)value, dest);
			break;
		case 27:
			Write((TrollsModel.AchievementData.AchievementState)value, dest);
			break;
		case 28:
			Write((TrollsModel.AppRequestData.AppRequestType)value, dest);
			break;
		case 29:
			Write((KeyValuePair<string, TrollsModel.UpgradeRule>)value, dest);
			break;
		case 30:
			Write((KeyValuePair<string, TrollsModel.BuildingRule>)value, dest);
			break;
		case 31:
			Write((TrollsModel.LeaderboardId)value, dest);
			break;
		case 32:
			Write((TrollsModel.HighscoreData)value, dest);
			break;
		case 33:
			Write((TrollsModel.HordeData)value, dest);
			break;
		case 34:
			Write((TrollsModel.BuildingRule)value, dest);
			break;
		case 35:
			Write((TrollsModel.Currency)value, dest);
			break;
		}
	}

	/// <summary>
	/// Mirrors Serialize. value is the instance to merge into, or null to create one. Class types
	/// can be cast from null directly, but the struct and enum keys go through the helpers below,
	/// because unboxing null into a value type would throw. Unknown keys return null.
	/// </summary>
	protected override object Deserialize(int key, object value, ProtoReader source)
	{
		switch (key)
		{
		case 0:
			return Read(value, source);
		case 1:
			return Read((TrollsModel.AccountData)value, source);
		case 2:
			return Read((TrollsModel.AchievementData)value, source);
		case 3:
			return Read((TrollsModel.GooglePlayVerificationRequest)value, source);
		case 4:
			return Read((TrollsModel.IOSVerificationRequest)value, source);
		case 5:
			return Read((TrollsModel.VerificationResponse)value, source);
		case 6:
			return Read((TrollsModel.AppRequestData)value, source);
		case 7:
			return Read((TrollsModel.CardData)value, source);
		case 8:
			return Read((TrollsModel.DebugSettingsData)value, source);
		case 9:
			return Read((TrollsModel.GameProgressData)value, source);
		case 10:
			return Read((TrollsModel.LevelData)value, source);
		case 11:
			return Read((TrollsModel.LocalSettingsData)value, source);
		case 12:
			return Read((TrollsModel.SocialData)value, source);
		case 13:
			return Read((TrollsModel.QuestData)value, source);
		case 14:
			return Read((TrollsModel.GameRules)value, source);
		case 15:
			return Read((TrollsModel.BuildingLevelRule)value, source);
		case 16:
			return Read((TrollsModel.UnitLevelRule)value, source);
		case 17:
			return Read((TrollsModel.UpgradeLevelRule)value, source);
		case 18:
			return Read((TrollsModel.UpgradeRule)value, source);
		case 19:
			return Read((TrollsModel.UpgradeUnlockRule)value, source);
		case 20:
			return ReadStringIntPair(value, source);
		case 21:
			return ReadAchievementPair(value, source);
		case 22:
			return ReadHighscorePair(value, source);
		case 23:
			return Read((TrollsModel.ShopItemData)value, source);
		case 24:
			return ReadLevelPair(value, source);
		case 25:
			return Read((TrollsModel.OfferData)value, source);
		case 26:
			return ReadHordePair(value, source);
		case 27:
			return ReadAchievementState(value, source);
		case 28:
			return ReadAppRequestType(value, source);
		case 29:
			return ReadUpgradeRulePair(value, source);
		case 30:
			return ReadBuildingRulePair(value, source);
		case 31:
			return Read((TrollsModel.LeaderboardId)value, source);
		case 32:
			return Read((TrollsModel.HighscoreData)value, source);
		case 33:
			return Read((TrollsModel.HordeData)value, source);
		case 34:
			return Read((TrollsModel.BuildingRule)value, source);
		case 35:
			return ReadCurrency(value, source);
		default:
			return null;
		}
	}

	/// <summary>
	/// A null value means there is no existing pair, so reading starts from default with a null key
	/// and a zero value. Otherwise the boxed pair seeds the key and value before incoming fields
	/// overwrite them, and the result is boxed again on return.
	/// </summary>
	internal static object ReadStringIntPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, int>)value, source);
		}
		return Read(default(KeyValuePair<string, int>), source);
	}

	/// <summary>
	/// Unboxes an existing entry when one is given, so its AchievementData value is merged into
	/// rather than recreated.
	/// </summary>
	internal static object ReadAchievementPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TrollsModel.AchievementData>)value, source);
		}
		return Read(default(KeyValuePair<string, TrollsModel.AchievementData>), source);
	}

	/// <summary>
	/// Same null-safe unboxing for the highscore entry. Its key and value messages are merged when
	/// an existing pair is supplied.
	/// </summary>
	internal static object ReadHighscorePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>)value, source);
		}
		return Read(default(KeyValuePair<TrollsModel.LeaderboardId, TrollsModel.HighscoreData>), source);
	}

	/// <summary>
	/// Null-safe unboxing for level entries, following the same pattern as the other pair helpers.
	/// </summary>
	internal static object ReadLevelPair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TrollsModel.LevelData>)value, source);
		}
		return Read(default(KeyValuePair<string, TrollsModel.LevelData>), source);
	}

	/// <summary>
	/// Null-safe unboxing for horde entries, following the same pattern as the other pair helpers.
	/// </summary>
	internal static object ReadHordePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TrollsModel.HordeData>)value, source);
		}
		return Read(default(KeyValuePair<string, TrollsModel.HordeData>), source);
	}

	/// <summary>
	/// The value passed in does not change the result, because the enum reader reads a fresh
	/// integer. The null branch only avoids unboxing null.
	/// </summary>
	internal static object ReadAchievementState(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((TrollsModel.AchievementData.AchievementState)value, source);
		}
		return Read(default(TrollsModel.AchievementData.AchievementState), source);
	}

	/// <summary>
	/// Same reasoning as the achievement state helper, for the two-member request type.
	/// </summary>
	internal static object ReadAppRequestType(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((TrollsModel.AppRequestData.AppRequestType)value, source);
		}
		return Read(default(TrollsModel.AppRequestData.AppRequestType), source);
	}

	/// <summary>
	/// Null-safe unboxing for upgrade rule entries. A supplied entry's rule is merged into.
	/// </summary>
	internal static object ReadUpgradeRulePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TrollsModel.UpgradeRule>)value, source);
		}
		return Read(default(KeyValuePair<string, TrollsModel.UpgradeRule>), source);
	}

	/// <summary>
	/// Null-safe unboxing for building rule entries. A supplied entry's rule is merged into.
	/// </summary>
	internal static object ReadBuildingRulePair(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((KeyValuePair<string, TrollsModel.BuildingRule>)value, source);
		}
		return Read(default(KeyValuePair<string, TrollsModel.BuildingRule>), source);
	}

	/// <summary>
	/// Avoids unboxing null. As with the other enum helpers, the incoming value is not used by the
	/// read itself.
	/// </summary>
	internal static object ReadCurrency(object value, ProtoReader source)
	{
		if (value != null)
		{
			return Read((TrollsModel.Currency)value, source);
		}
		return Read(default(TrollsModel.Currency), source);
	}
}

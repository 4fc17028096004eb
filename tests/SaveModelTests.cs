/*
 * Exercises the save model without the engine. One test writes a progress object holding a fully
 * filled account through TrollsSerializer into memory, reads it back and checks every field it
 * set. The other merges a remote progress object into a local one and checks how counters,
 * unlocks, difficulties, cards and extra accounts combine.
 */
using System.IO;
using System.Linq;
using TrollsModel;
using Xunit;

public class SaveModelTests
{
	/// <summary>
	/// Serializes into a MemoryStream and deserializes from the same stream, so any field the
	/// serializer drops shows up as a default in the copy.
	/// </summary>
	private static GameProgressData RoundTrip(GameProgressData data)
	{
		var serializer = new TrollsSerializer();
		using (var stream = new MemoryStream())
		{
			serializer.Serialize(stream, data);
			// Rewinds to the start; otherwise Deserialize would begin reading at the end of what
			// was just written.
			stream.Position = 0;
			return (GameProgressData) serializer.Deserialize(stream, null, typeof(GameProgressData));
		}
	}

	[Fact]
	public void AccountGoesThroughTheSerializerAndBackEqual()
	{
		var account = new AccountData { Name = "Troll", StageToCompleteName = "Stage3" };
		// Gold is set twice so the copy can be checked for the split counters: 120 gained, then
		// dropping to 70 counts 50 spent.
		account.Gold = 120;
		account.Gold = 70;
		account.Cards.Add(new CardData("Shaman") { Charges = 3 });
		account.StageDifficulties["Stage1"] = 2;
		account.Highscores[LeaderboardId.ValhallaCurrent] = new HighscoreData { IntScore = 4500 };
		account.Offers.Add(new OfferData { Name = "Starter", TimeStarted = 636000000000000000, Duration = 48, Active = true });
		account.HordeStages["Horde"] = new HordeData { Round = 4, Seed = 77, MaxRound = 9, HordePower = 12 };
		var data = new GameProgressData { Version = 3 };
		data.Accounts.Add(account);

		var copy = RoundTrip(data).Accounts.Single();

		Assert.Equal("Troll", copy.Name);
		Assert.Equal("Stage3", copy.StageToCompleteName);
		Assert.Equal(120, copy.GoldGained);
		Assert.Equal(50, copy.GoldSpent);
		Assert.Equal(70, copy.Gold);
		Assert.Equal("Shaman", copy.Cards.Single().CardDescName);
		Assert.Equal(3, copy.Cards.Single().Charges);
		Assert.Equal(2, copy.StageDifficulties["Stage1"]);
		Assert.Equal(4500, copy.Highscores[LeaderboardId.ValhallaCurrent].IntScore);
		var offer = copy.Offers.Single();
		Assert.Equal(("Starter", 636000000000000000L, 48, true), (offer.Name, offer.TimeStarted, offer.Duration, offer.Active));
		var horde = copy.HordeStages["Horde"];
		Assert.Equal((4, 77, 9, 12), (horde.Round, horde.Seed, horde.MaxRound, horde.HordePower));
	}

	[Fact]
	public void MergeTakesLargerCountersJoinsUnlocksAndKeepsHigherCharges()
	{
		// Local gold is 100 − 30 = 70 and remote gold is 120 − 60 = 60. Taking the larger of each
		// counter gives 120 − 60 = 60.
		var mine = new AccountData { GoldGained = 100, GoldSpent = 30 };
		mine.UnlockedStageNames.Add("Stage1");
		mine.StageDifficulties["Stage1"] = 2;
		mine.Cards.Add(new CardData("Shaman") { Charges = 5 });
		mine.Cards.Add(new CardData("Miner") { Charges = 1 });
		var theirs = new AccountData { GoldGained = 120, GoldSpent = 60 };
		theirs.UnlockedStageNames.Add("Stage1");
		theirs.UnlockedStageNames.Add("Stage2");
		theirs.StageDifficulties["Stage1"] = 1;
		theirs.StageDifficulties["Stage2"] = 3;
		theirs.Cards.Add(new CardData("Shaman") { Charges = 2 });
		theirs.Cards.Add(new CardData("Miner") { Charges = 4 });
		theirs.Cards.Add(new CardData("Fart"));
		var local = new GameProgressData();
		local.Accounts.Add(mine);
		var remote = new GameProgressData();
		remote.Accounts.Add(theirs);
		remote.Accounts.Add(new AccountData { Name = "Second" });

		Assert.True(local.MergeWith(remote));

		Assert.Equal(60, mine.Gold);
		Assert.Equal(new[] { "Stage1", "Stage2" }, mine.UnlockedStageNames);
		// Stage1 keeps the higher difficulty 2, and Stage2, known only remotely, comes in at 3.
		Assert.Equal(2, mine.StageDifficulties["Stage1"]);
		Assert.Equal(3, mine.StageDifficulties["Stage2"]);
		// Shaman keeps 5 over 2, Miner rises from 1 to 4, and the remote-only Fart card is
		// appended with its default 0 charges.
		Assert.Equal(new[] { 5, 4, 0 }, mine.Cards.Select(c => c.Charges));
		Assert.Equal("Second", local.Accounts[1].Name);
		// Merging the same remote again is expected to report no change.
		Assert.False(local.MergeWith(remote));
	}
}

/*
 * Checks that an account written to the file named by CLOUD_SAVE_PATH is merged into the local
 * save, both when the game starts and when the file changes later while the game runs. Each test
 * writes the file in the save's line format, points the variable at it, and clears the variable
 * and deletes the file in finally, so no later start reads it.
 */
using System;
using System.IO;
using System.Linq;
using TrollsModel;
using UnityEngine;
using Xunit;

/// <summary>
/// The cloud copy of the save, a save file of another device that CLOUD_SAVE_PATH names, merged into the local one.
/// </summary>
[Collection("Engine")]
public class CloudCopyTests : GameOnAFreshSave
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test has its own temporary file.
	/// </summary>
	private readonly string cloud = Path.GetTempFileName();

	/// <summary>
	/// One line: the key "GameProgress", a tab, then the progress data as protobuf encoded in
	/// Base64.
	/// </summary>
	private void PlaceAsTheCloudCopy(AccountData account)
	{
		var data = new GameProgressData();
		data.Accounts.Add(account);
		File.WriteAllText(cloud, "GameProgress\t" + Protobufs.ToBase64String(data) + "\n");
	}

	[Fact]
	public void TheCloudCopyIsMergedAtTheStartAndAgainWhenItChanges()
	{
		TestGame.Start(save);
		// Waits until the local account has stages of its own, so the merge has something to
		// combine.
		TestGame.RunUntil(() => GameProgress.IsLoaded && GameProgress.ActiveAccountData.UnlockedStageNames.Count > 0);
		AccountData local = GameProgress.ActiveAccountData;
		string[] localStages = local.UnlockedStageNames.ToArray(), localCards = local.Cards.Select(c => c.CardDescName).ToArray();
		// Quits before stopping, so the game runs its quit handling for this first run.
		Engine.ApplicationQuit();
		TestGame.Stop();

		var other = new AccountData();
		other.UnlockedStageNames.Add("Tutorial_3");
		other.Cards.Add(new CardData("CardTroll_Slingshot"));
		PlaceAsTheCloudCopy(other);
		Environment.SetEnvironmentVariable("CLOUD_SAVE_PATH", cloud);
		try
		{
			TestGame.Start(save);
			TestGame.RunUntil(() => GameProgress.IsLoaded);
			AccountData merged = GameProgress.ActiveAccountData;
			// Subset takes the larger set first: every local stage and the cloud copy's stage must
			// all be in the merged account.
			Assert.Subset(merged.UnlockedStageNames.ToHashSet(), localStages.Append("Tutorial_3").ToHashSet());
			Assert.Subset(merged.Cards.Select(c => c.CardDescName).ToHashSet(), localCards.Append("CardTroll_Slingshot").ToHashSet());

			other.UnlockedStageNames.Add("Tutorial_2");
			PlaceAsTheCloudCopy(other);
			// The write time is moved a second ahead, so the rewrite counts as a change even when
			// it falls within the first write's timestamp.
			File.SetLastWriteTimeUtc(cloud, DateTime.UtcNow.AddSeconds(1));
			TestGame.RunUntil(() => GameProgress.ActiveAccountData.UnlockedStageNames.Contains("Tutorial_2"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("CLOUD_SAVE_PATH", null);
			File.Delete(cloud);
		}
	}

	[Fact]
	public void APurchaseAfterAMergeWhileTheGameRunsSpendsFromTheMergedGold()
	{
		Environment.SetEnvironmentVariable("CLOUD_SAVE_PATH", cloud);
		try
		{
			StartTheGame();
			PlaceAsTheCloudCopy(new AccountData { GoldGained = 500 });
			File.SetLastWriteTimeUtc(cloud, DateTime.UtcNow.AddSeconds(1));
			// Waits until the 500 gold gained in the cloud copy has been merged into the running
			// game.
			TestGame.RunUntil(() => GameProgress.ActiveAccountData.GoldGained == 500);

			Singleton<ShopInventory>.Instance.PurchaseShopItem(ShopItemRegistry.FindByName("Troll_Slingshot"));
			// 400 gold remaining shows that the purchase spent from the merged 500.
			Assert.Equal(400, GameProgress.ActiveAccountData.Gold);
		}
		finally
		{
			Environment.SetEnvironmentVariable("CLOUD_SAVE_PATH", null);
			File.Delete(cloud);
		}
	}
}

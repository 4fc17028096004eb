// Tests of the shop, ads, quests and local notifications, run through the game's own services on
// the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using GameServer;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// As a member of the Engine collection, this class runs one test at a time with the other engine
/// tests. Each test builds its own minimal game in StartGame, and the engine is reset on creation
/// and on disposal.
/// </summary>
[Collection("Engine")]
public class ShopTests : IDisposable
{
	/// <summary>
	/// Holds the shop items, quests and pushes a test makes; StartGame hands these lists to the
	/// registries and the push service, so a test fills them before calling it.
	/// </summary>
	private readonly List<ShopItemDesc> shopItems = new List<ShopItemDesc>();
	private readonly List<QuestDesc> quests = new List<QuestDesc>();
	private readonly List<LocalPushDesc> pushes = new List<LocalPushDesc>();
	/// <summary>
	/// A per-instance save key, so progress saved by other tests isn't loaded, while a restart
	/// within one test finds its own.
	/// </summary>
	private readonly string progressKey = "ShopTests" + Guid.NewGuid().ToString("N");
	/// <summary>
	/// Cached by StartGame so a second start within one test reuses the same stage and level
	/// assets.
	/// </summary>
	private StageDesc stage;
	private LevelDesc level;

	public ShopTests()
	{
		// Besides resetting the engine, clears the store inventory and scheduled notifications
		// that an earlier test may have left.
		Engine.Reset();
		SendServerHostToTheLocalServer();
		GoogleIAB.Inventory.Clear();
		EtceteraAndroid.ScheduledNotifications.Clear();
	}

	public void Dispose()
	{
		Engine.Reset();
	}

	[Fact]
	public void BuyingAGoldItemSpendsGoldAndAddsTheItem()
	{
		var item = ShopItem("Upgrade_Slot", PurchaseType.NonConsumable, 300, 0f);
		var unlocked = ShopItem("Upgrade_Slot2", PurchaseType.NonConsumable, 600, 0f);
		item.ShopItemsToUnlock.Add(unlocked);
		StartGame();
		// 500 − 300 leaves 200 after the purchase.
		Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentImmediate(500);
		Singleton<ShopInventory>.Instance.AddShopItem(item);
		var bought = new List<ShopItemDesc>();
		// Attached only around the purchase so the list records just this test's buy.
		ShopInventory.ShopItemBought += bought.Add;

		Singleton<ShopInventory>.Instance.PurchaseShopItem(item);
		ShopInventory.ShopItemBought -= bought.Add;

		Assert.Equal(200, Singleton<GameProgress>.Instance.Gold.Value);
		Assert.True(item.IsBought);
		Assert.Equal(new[] { item }, bought);
		// Buying the item puts the item it unlocks into the shop.
		Assert.True(Singleton<ShopInventory>.Instance.Contains(unlocked));
	}

	[Fact]
	public void AGoldItemIsBoughtOnceAndThenLeavesTheShop()
	{
		var item = ShopItem("Troll_Club", PurchaseType.NonConsumable, 300, 0f);
		StartGame();
		Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentImmediate(700);
		Singleton<ShopInventory>.Instance.AddShopItem(item);

		// The second purchase charges nothing: 700 − 300 = 400, and the bought non-consumable has
		// left the shop.
		Singleton<ShopInventory>.Instance.PurchaseShopItem(item);
		Singleton<ShopInventory>.Instance.PurchaseShopItem(item);

		Assert.Equal(400, Singleton<GameProgress>.Instance.Gold.Value);
		Assert.DoesNotContain(item, Singleton<ShopInventory>.Instance.Items);
	}

	[Fact]
	public void AGoldItemThePlayerCannotAffordIsNotBought()
	{
		var item = ShopItem("Troll_Club", PurchaseType.NonConsumable, 300, 0f);
		StartGame();
		// One gold short of the 300 cost.
		Singleton<GameProgress>.Instance.Gold.UpdateValueAndApparentImmediate(299);

		Singleton<ShopInventory>.Instance.PurchaseShopItem(item);

		Assert.Equal(299, Singleton<GameProgress>.Instance.Gold.Value);
		Assert.False(item.IsBought);
	}

	[Fact]
	public void AnInAppPurchaseWhoseReceiptTheServerRejectsGrantsNothing()
	{
		var item = GoldPack();
		StartGame();
		var failed = new List<string>();
		Singleton<ShopService>.Instance.ProductPurchaseFailed += failed.Add;
		// Sets a purchased result for the store to return. The test expects the server to reject
		// its receipt, so ProductPurchaseFailed fires and no gold is granted.
		GoogleIAB.SetPurchaseResultForTest(new GooglePurchase {
			productId = "gold1", purchaseToken = "token", originalJson = "{}", signature = "sig",
			purchaseState = GooglePurchase.GooglePurchaseState.Purchased });

		Singleton<ShopInventory>.Instance.PurchaseShopItem(item);
		RunUntil(() => failed.Count > 0);

		Assert.Equal(0, Singleton<GameProgress>.Instance.Gold.Value);
		Assert.Contains(Server.Requests, r => r.Key == "verifyreceipt/googleplay");
	}

	[Fact]
	public void RestoringAConsumableGrantsNothing()
	{
		var item = GoldPack();
		StartGame();

		// Restoring the consumable pack's product id adds none of its 1000 gold.
		Singleton<ShopInventory>.Instance.RestoreTransaction("gold1");

		Assert.Equal(0, Singleton<GameProgress>.Instance.Gold.Value);
	}

	[Fact]
	public void AQuestsProgressRisesAsItsVikingsAreDefeatedAndIsSaved()
	{
		var quest = ScriptableObject.CreateInstance<DefeatVikingsQuest>();
		quest.name = "QuestFirst";
		// With a count of 4, two defeated vikings give a progress of 2 / 4 = 0.5.
		quest.Count = 4;
		quests.Add(quest);
		StartGame();
		Assert.Same(quest, QuestService.CurrentQuest);

		var viking = new GameObject("Viking").AddComponent<Viking>();
		((Entity)viking).Desc = Asset<VikingDesc>("Viking_Axe");
		viking.OnDie(new DeathArgs());
		viking.OnDie(new DeathArgs());
		Engine.Step(0.1f);

		Assert.Equal(0.5f, GameProgress.QuestProgress);
		// Saves and reloads PlayerPrefs, then rebuilds the game with the same save key, so the 0.5
		// must come back from the saved progress.
		PlayerPrefs.Save();
		PlayerPrefs.Reload();
		Engine.Reset();
		StartGame();
		Assert.Equal(0.5f, GameProgress.QuestProgress);
		Assert.Same(quest, QuestService.CurrentQuest);
	}

	[Fact]
	public void AVideoAdsRewardAddsGoldOnlyWhenTheNetworkReportsItWatched()
	{
		StartGame();
		RunUntil(() => Singleton<AdService>.Instance.IsAdsEnabled);
		// The reward amount is read before any ad is shown.
		var gold = Singleton<AdService>.Instance.IncentiveGoldAmount;

		Vungle.SupplyAdForTest(10, 30);
		Singleton<AdService>.Instance.ShowVideoAd(AdLocation.ShopVideoIncentivized.ToString(), true);
		// The ad supplied as (10, 30) pays nothing; the one supplied as (30, 30) below pays
		// exactly the incentive amount.
		Assert.Equal(0, Singleton<GameProgress>.Instance.Gold.Value);

		Vungle.SupplyAdForTest(30, 30);
		Singleton<AdService>.Instance.ShowVideoAd(AdLocation.ShopVideoIncentivized.ToString(), true);
		Assert.Equal(gold, Singleton<GameProgress>.Instance.Gold.Value);
	}

	[Fact]
	public void ALocalNotificationIsScheduledOnPauseAndCancelledOnResume()
	{
		var push = ScriptableObject.CreateInstance<GenericPushDesc>();
		push.name = "ComeBack";
		push.delayInDays = 1;
		// timeOfDay is set by its field name, to 18:00:00.
		Set(push, "timeOfDay", new TimeLimit { Hours = 18, Minutes = 0, Seconds = 0 });
		pushes.Add(push);
		StartGame();

		// Pausing is expected to schedule exactly one notification, and resuming to cancel it.
		Engine.ApplicationPause(true);
		Assert.Single(EtceteraAndroid.ScheduledNotifications);

		Engine.ApplicationPause(false);
		Assert.Empty(EtceteraAndroid.ScheduledNotifications);
	}

	/// <summary>
	/// Builds the services object as the start's prefab holds it: the registries with the test's
	/// data, progress, the deck and the shop, ad, quest and notification services; then runs frames
	/// until the services have started.
	/// </summary>
	private void StartGame()
	{
		// Built only on the first start, so a restart keeps the same assets; the level is linked
		// back to its stage through its "stage" field.
		if (level == null)
		{
			level = Asset<LevelDesc>("Tutorial_1_1");
			stage = Asset<StageDesc>("Tutorial_1");
			stage.Levels = new[] { level };
			Set(level, "stage", stage);
		}
		var campaign = Asset<CampaignDesc>("Tutorial");
		campaign.Stages = new[] { stage };
		campaign.ChallengeStages = new StageDesc[0];

		// Components are added between BeginBuild and EndBuild; Set is given name-value pairs for
		// each component's fields.
		Engine.BeginBuild();
		var go = new GameObject("StartupScripts");
		Set(go.AddComponent<CampaignRegistry>(), "tutorial", campaign, "items", new List<CampaignDesc> { campaign });
		Set(go.AddComponent<StageRegistry>(), "items", new List<StageDesc> { stage });
		Set(go.AddComponent<CardRegistry>(), "items", new List<CardDesc>());
		Set(go.AddComponent<ShopItemRegistry>(), "items", shopItems);
		// With no quests, the first quest is left null.
		Set(go.AddComponent<QuestRegistry>(), "items", quests, "questfirst", quests.Count > 0 ? quests[0] : null);
		Set(go.AddComponent<AchievementRegistry>(),
			"allstarsreceived", Asset<AchievementDesc>("AllStarsReceived"), "vikingskilled1", Asset<AchievementDesc>("VikingsKilled1"),
			"vikingskilled2", Asset<AchievementDesc>("VikingsKilled2"), "vikingskilled3", Asset<AchievementDesc>("VikingsKilled3"),
			"zapmultikill", Asset<AchievementDesc>("ZapMultikill"), "firstquestcompleted", Asset<AchievementDesc>("FirstQuestCompleted"));
		go.AddComponent<BrimedorUserService>();
		go.AddComponent<Campaign>();
		go.AddComponent<Deck>();
		go.AddComponent<LevelStats>();
		go.AddComponent<Stage>();
		go.AddComponent<FacebookService>();
		go.AddComponent<AchievementService>();
		go.AddComponent<GooglePlayPurchaseVerification>();
		go.AddComponent<ShopService>();
		go.AddComponent<ShopInventory>();
		go.AddComponent<QuestService>();
		go.AddComponent<AdService>();
		go.AddComponent<MainGUIFSM>();
		Set(go.AddComponent<LocalPushService>(), "entries", pushes);
		Set(go.AddComponent<GameProgress>(), "key", progressKey);
		Engine.EndBuild(false);
		// Waits until the shop, quest, push and ad services report Initialized, as the tests use
		// them right away.
		RunUntil(() => Singleton<ShopInventory>.Instance.Initialized && Singleton<QuestService>.Instance.Initialized &&
			Singleton<LocalPushService>.Instance.Initialized && Singleton<AdService>.Instance.Initialized);
	}

	private ShopItemDesc ShopItem(string name, PurchaseType purchaseType, int goldCost, float moneyCost)
	{
		// Gives the asset a fresh id, an empty reward and empty item lists so nothing from the
		// loaded asset carries into the test, and registers it for StartGame.
		var item = Asset<ShopItemDesc>(name);
		item.PurchaseType = purchaseType;
		item.GoldCost = goldCost;
		item.MoneyCost = moneyCost;
		item.ProductId = new ProductId();
		item.Reward = new Reward();
		item.Dependencies = new List<ShopItemDesc>();
		item.ShopItemsToUnlock = new List<ShopItemDesc>();
		shopItems.Add(item);
		return item;
	}

	/// <summary>
	/// 1000 gold sold in the store as the product "gold1".
	/// </summary>
	private ShopItemDesc GoldPack()
	{
		// A consumable with no gold cost, sold for money only.
		var item = ShopItem("Riches_Gold1", PurchaseType.Consumable, 0, 1.99f);
		item.ProductId = new ProductId { Value = "gold1" };
		item.Reward.Gold = 1000;
		return item;
	}

}

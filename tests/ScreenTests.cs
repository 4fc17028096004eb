/*
 * Drives the whole game, started on a fresh save, through clicks on its UI paths. Each test waits
 * with RunUntil for scenes, FSM states or objects to appear, then checks the services and saved
 * data behind the screen. As members of the Engine collection, these tests run one at a time on
 * the shared engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TrollsModel;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ScreenTests : GameOnAFreshSave
{
	// Starts the game on a fresh save as the host does and runs it until the menu is up.
	private void StartGame()
	{
		TestGame.Start(save);
		// Waits for scenes, progress and local settings together, since the tests read them right
		// after starting.
		TestGame.RunUntil(() => SceneService.IsAllScenesLoaded && GameProgress.IsLoaded && LocalSettings.Instance.Loaded);
	}

	[Fact]
	public void TheSettingsRowsSwitchTheMusicOffSetTheSoundToHalfAndTheLanguageToGermanAndSaveThem()
	{
		StartGame();
		TestGame.Click("UI Root/Camera/MainMenu/MainMenuPanel/Settings");
		TestGame.RunUntil(() => MainGUIFSM.Instance.SettingsFSM.CurrentStateName == "On" && SettingsPanel.HasInstance());
		Assert.True(SettingsPanel.Instance.gameObject.activeInHierarchy);
		// Finds the one settings row whose localization key matches; Single throws if none or
		// several match, so a renamed row fails loudly.
		GameObject Row(string key) => SettingsPanel.Instance.Grid.Items.Single(item => item.GetComponentInChildren<UILocalize>().key == key);

		// Dragging the music row 500 units left is expected to bring its volume to 0.
		UICamera.Drag(Row("Settings.Music"), new Vector2(-500, 0));
		// A click on the sound row is expected to leave it at half, as the saved value below
		// shows.
		UICamera.Click(Row("Settings.Sound"));
		UICamera.Click(Row("Settings.Language"));
		UICamera.Click(Row("Settings.Language").transform.Find("Drop-down List/German").gameObject);
		// One 1/30-second frame runs before the asserts read the live and saved settings.
		Engine.Step(1f / 30);

		Assert.Equal(0, LocalSettings.Instance.MusicVolume);
		// Reads what was written to PlayerPrefs, so the test checks the persisted settings and not
		// only the live instance.
		var saved = Protobufs.StringToData<LocalSettingsData>(PlayerPrefs.GetString("LocalSettings"));
		Assert.Equal(0, saved.MusicVolume);
		Assert.Equal(0.5f, saved.SoundVolume, 3);
		Assert.Equal("German", saved.Language);
		Assert.Equal("German", Localization.language);
	}

	[Fact]
	public void TheMenuEntersTheMapAndTheShopOnceItIsUnlocked()
	{
		StartGame();
		// The shop is locked on a fresh save, so this wait passes while its menu button is absent.
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/MainMenu/MainMenuPanel/Shop") == null);
		ShopInventory.Instance.Unlock();
		TestGame.Click("UI Root/Camera/MainMenu/MainMenuPanel/Shop");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Shop/Shop") != null);
		Assert.Equal("On", MainGUIFSM.Instance.ShopFSM.CurrentStateName);

		TestGame.Click("UI Root/Camera/Shop/Shop/Close");
		TestGame.Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Map/Map") != null);
		Assert.Equal("Map", MainGUIFSM.Instance.MainFSM.CurrentStateName);
		Assert.Null(GameObject.Find("UI Root/Camera/MainMenu"));
		Assert.Null(GameObject.Find("UI Root/Camera/Shop/Shop"));
	}

	[Fact]
	public void WithTooLittleGoldTheShopTurnsToItsRichesTabWhoseInAppItemTheBillingRefuses()
	{
		StartGame();
		ShopInventory.Instance.Unlock();
		ShopInventory.Instance.AddShopItem(ShopItemRegistry.FindByName("Troll_Slingshot"));
		TestGame.Click("UI Root/Camera/MainMenu/MainMenuPanel/Shop");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Shop/Shop/Grid/ShopItem") != null && ShopService.Instance.IsInitialized);
		const string item = "UI Root/Camera/Shop/Shop/Grid/ShopItem";
		Assert.Equal("Troll_Slingshot", GameObject.Find(item).GetComponent<ShopItem>().Desc.Name);

		TestGame.Click(item);
		TestGame.Wait(0.1f);
		// With 0 gold the slingshot can't be bought, so the click turns the shop to its riches tab
		// and the same slot now shows Riches_Gold1.
		Assert.Same(ShopItemRegistry.Riches_Gold1, GameObject.Find(item).GetComponent<ShopItem>().Desc);
		bool refused = false;
		// Subscribed before the second click so the billing's cancel can't be missed.
		ShopService.Instance.ProductPurchaseCancelled += () => refused = true;
		TestGame.Click(item);

		TestGame.RunUntil(() => refused);
		Assert.Equal(0, GameProgress.Instance.Gold.Value);
		Assert.False(GameProgress.Instance.PremiumShopItemPurchased);
	}

	[Fact]
	public void TheGateScreenOpensAGateOnlyForEnoughStars()
	{
		StartGame();
		var gate = TestGame.Asset<GateDesc>("Gate");
		gate.StarCost = 1;
		gate.Rewards.Stages = new List<StageDesc> { StageRegistry.Tutorial_3 };
		var gateScene = new SceneLoad { FiniteStateMachine = "SplashFSM", State = "Pause", Scene = "Gate" };
		// Loads the gate scene under the splash FSM's Pause state and lays out the panel for the
		// gate set up above.
		gateScene.Load(SceneService.Instance, scene => GatePanel.Instance.UpdateLayout(gate));
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Gate/Gate/StarButton") != null);

		TestGame.Click("UI Root/Camera/Gate/Gate/StarButton");
		// A fresh save has no stars, so the 1-star gate stays shut and the FSM stays paused.
		Assert.False(gate.IsOpen);
		Assert.Equal("Pause", MainGUIFSM.Instance.SplashFSM.CurrentStateName);

		// Setting a difficulty on Tutorial_1 is expected to earn the star the gate needs; then the
		// gate opens and the splash FSM turns Off.
		GameProgress.Instance.SetDifficulty(StageRegistry.Tutorial_1, 0);
		TestGame.Click("UI Root/Camera/Gate/Gate/StarButton");
		Assert.True(gate.IsOpen);
		Assert.Equal("Off", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
	}
}

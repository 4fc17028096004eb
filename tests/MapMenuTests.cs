/*
 * Drives the started game through its menu and map by clicking scene paths and stepping the
 * engine, then checks the states of MainGUIFSM's machines, GameProgress, Deck and the saved
 * settings. The constructor starts the game on the fixture's save, and each test then begins with
 * a click on a main menu button or a key press. Helpers bring a test to a shared starting point: a
 * level past its cutscene, the promo code popup with a code sent, or a paused level. Waits use
 * RunUntil on a found object or a state name, or a single 1/30 s step where the effect is expected
 * within one frame.
 */
using System.Linq;
using TrollsModel;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The screens of the menu and the map, reached with the clicks the host hands on.
/// </summary>
[Collection("Engine")]
public class MapMenuTests : GameOnAFreshSave
{
	public MapMenuTests()
	{
		TestGame.Start(save);
		// All five conditions must hold at once; the short-circuit && checks Campaign.HasInstance
		// before reading Campaign.Instance.Initialized.
		TestGame.RunUntil(() => GameProgress.IsLoaded && SceneService.IsAllScenesLoaded && LocalSettings.Instance.Loaded && Campaign.HasInstance() && Campaign.Instance.Initialized);
	}

	// The menu's play button, the first stage on the map and the play button of its preview; its cutscene is skipped.
	private static void PlayTheFirstStageFromTheMap()
	{
		PlayTheStageFromTheMap("Campaign/Stages/Stage1");
		SkipTheCutscene();
	}

	[Fact]
	public void TheTrollopediaOpensTheDetailedViewOfACardInTheDeck()
	{
		// The card is added before the map opens, so the Trollopedia grid has a Miner tile to
		// click.
		Deck.Instance.AddCard(CardRegistry.CardTroll_Miner);
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Map/Map/Menu/Trollopedia") != null);
		Click("UI Root/Camera/Map/Map/Menu/Trollopedia");
		const string trollopedia = "UI Root/Camera/Trollopedia/Trollopedia";
		TestGame.RunUntil(() => GameObject.Find(trollopedia + "/Trolls/Grid/CardTroll_Miner") != null);

		Click(trollopedia + "/Trolls/Grid/CardTroll_Miner");
		// The InfoIcon on the selection's preview opens the card panel; the test expects the
		// splash machine to pause, the panel to hold the Miner, and the card to be marked as
		// viewed.
		Click(trollopedia + "/Selection/Preview/Content/Front/InfoIcon");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/CardPanel/CardPanel/Dialog/Detail") != null);
		Assert.Equal("Pause", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
		Assert.Same(CardRegistry.CardTroll_Miner, CardPanel.Instance.Current);
		Assert.True(GameProgress.Instance.IsCardViewed(CardRegistry.CardTroll_Miner, true));
	}

	[Fact]
	public void TheMinersCardUnlocksTheShopWhoseScreenSellsItsItemForGold()
	{
		Deck.Instance.AddCard(CardRegistry.CardTroll_Miner);
		// Gold starts at 150 and one click on the shop item is expected to leave 50, so the item
		// costs 150 − 50 = 100 and gives the Slingshot card.
		GameProgress.Instance.Gold.UpdateValueAndApparentImmediate(150);
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Shop");
		const string item = "UI Root/Camera/Shop/Shop/Grid/ShopItem";
		TestGame.RunUntil(() => GameObject.Find(item) != null);

		Click(item);
		Assert.Equal(50, GameProgress.Instance.Gold.Value);
		Assert.True(Deck.Instance.Contains(CardRegistry.CardTroll_Slingshot));
	}

	[Fact]
	public void TheMapsGateOpensTheGateScreenOnceItsCardIsOwned()
	{
		// With the gate's card not yet owned, the gate shows its Undiscovered child and a click on
		// it opens nothing, so the splash machine is still Off one frame later.
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		TestGame.RunUntil(() => GameObject.Find("Campaign/Gate/Undiscovered") != null);
		Click("Campaign/Gate");
		Engine.Step(1f / 30f);
		Assert.Equal("Off", MainGUIFSM.Instance.SplashFSM.CurrentStateName);

		// Owning the bridge card and setting Tutorial_1's difficulty puts the gate in its Locked
		// state, where a click opens the gate screen for Gate_Bridge.
		Deck.Instance.AddCard(CardRegistry.FindByName("CardUnlock_Gate_Bridge"));
		GameProgress.Instance.SetDifficulty(StageRegistry.Tutorial_1, 0);
		Assert.NotNull(GameObject.Find("Campaign/Gate/Locked"));
		Click("Campaign/Gate");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Gate/Gate/StarButton") != null);
		Assert.Same(GateRegistry.Gate_Bridge, GatePanel.Instance.Current);

		// The star button unlocks the gate at once: its Unlocked child appears and Tutorial_3
		// becomes playable.
		Click("UI Root/Camera/Gate/Gate/StarButton");
		Assert.NotNull(GameObject.Find("Campaign/Gate/Unlocked"));
		Assert.True(Campaign.Instance.IsStageUnlocked(StageRegistry.Tutorial_3));
	}

	[Fact]
	public void TheSettingsLanguageListOffersTheLanguagesAndKeepsTheChosenOne()
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Settings");
		TestGame.RunUntil(() => SettingsPanel.HasInstance() && SettingsPanel.Instance.Grid.Items.Count > 0);
		// Single throws unless exactly one settings row has a UIPopupList, so the language list is
		// found as the grid's only popup.
		UIPopupList languages = SettingsPanel.Instance.Grid.Items.Select(item => item.GetComponent<UIPopupList>()).Single(popup => popup != null);
		Assert.Contains("German", languages.items);

		// Setting the popup's value stands in for a pick from the list; one step lets the change
		// reach Localization and the LocalSettings entry in PlayerPrefs, which is decoded with
		// Protobufs.
		languages.value = "German";
		Engine.Step(1f / 30f);

		Assert.Equal("German", Localization.language);
		Assert.Equal("German", Protobufs.StringToData<LocalSettingsData>(PlayerPrefs.GetString("LocalSettings")).Language);
	}

	[Fact]
	public void TheLevelPreviewClosesBackToTheMap()
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Map/Map") != null);
		Click("Campaign/Stages/Stage1");
		const string close = "UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Close";
		TestGame.RunUntil(() => GameObject.Find(close) != null);

		Click(close);
		// Waiting until the close button is gone makes the state checks run after the preview has
		// closed.
		TestGame.RunUntil(() => GameObject.Find(close) == null);
		Assert.Equal("Map", MainGUIFSM.Instance.MainFSM.CurrentStateName);
		Assert.Equal("Off", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
	}

	[Fact]
	public void TheVictoryPanelsMapButtonLeavesTheLevelForTheMap()
	{
		PlayTheFirstStageFromTheMap();
		ClickThroughTheDialogue();
		TestGame.RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Play");
		// ScriptedWin is set only once the play machine reaches Play, then the test waits for the
		// victory panel's Map button.
		Stage.Instance.ScriptedWin = true;
		const string map = "UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Map";
		TestGame.RunUntil(() => GameObject.Find(map) != null);

		Click(map);
		TestGame.RunUntil(() => MainGUIFSM.Instance.MainFSM.CurrentStateName == "Map");
		Assert.Equal("Off", MainGUIFSM.Instance.PlayFSM.CurrentStateName);
		Assert.Null(GameObject.Find(map));
	}

	/// <summary>
	/// Shared by EnterAPromoCodeFromTheSettings and both promo code tests.
	/// </summary>
	private const string popup = "UI Root/Camera/Popup/PromoCodePopup/PromoCodePopup";

	// The settings' promo code row, its popup and the code entered in it, sent with the popup's Ok.
	private static void EnterAPromoCodeFromTheSettings(string code)
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Settings");
		TestGame.RunUntil(() => SettingsPanel.HasInstance() && SettingsPanel.Instance.Grid.Items.Count > 0);
		// The promo code row is picked by its UILocalize key; Single fails if no row or several
		// rows carry it.
		UICamera.Click(SettingsPanel.Instance.Grid.Items.Single(item => item.GetComponentInChildren<UILocalize>().key == "Settings.PromoCode"));
		TestGame.RunUntil(() => GameObject.Find(popup + "/Ok") != null);
		GameObject.Find(popup + "/Input").GetComponent<UIInput>().value = code;
		Click(popup + "/Ok");
	}

	[Fact]
	public void APromoCodeFromTheServersTableAddsItsGoldAndCard()
	{
		// Gold is read before the code is sent; the reward is waited for with RunUntil because it
		// arrives over several frames, and exactly 500 more is expected.
		int gold = GameProgress.Instance.Gold.Value;
		EnterAPromoCodeFromTheSettings("TROLLGIFT");

		TestGame.RunUntil(() => GameProgress.Instance.Gold.Value == gold + 500);
		Assert.True(Deck.Instance.Contains(CardRegistry.CardSpell_SP_Fireball));
	}

	[Fact]
	public void AnUnknownPromoCodeFromTheSettingsIsRefused()
	{
		EnterAPromoCodeFromTheSettings("NO-SUCH-CODE");
		// The description is looked up once, then its key is polled until it turns to the error
		// key; the Ok button is expected to be enabled again afterwards.
		UILocalize description = GameObject.Find(popup + "/Description").GetComponent<UILocalize>();
		TestGame.RunUntil(() => description.key == "PromoCode.Error");
		Assert.True(GameObject.Find(popup + "/Ok").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void EscapeOnTheMenuAsksBeforeQuitting()
	{
		const string prompt = "UI Root/Camera/Popup/DialogPopup/DialogPopup";
		// Escape on the menu opens the dialog popup with the exit prompt; Cancel closes it and
		// leaves the main machine on Menu.
		Input.SetKeyDown(KeyCode.Escape);
		TestGame.RunUntil(() => GameObject.Find(prompt + "/Cancel") != null);
		Assert.Equal("Quit.ExitPrompt", GameObject.Find(prompt + "/Message").GetComponent<UILabel>().text);
		Click(prompt + "/Cancel");
		Assert.Equal("Off", MainGUIFSM.Instance.DialogPopupFSM.CurrentStateName);
		Assert.Equal("Menu", MainGUIFSM.Instance.MainFSM.CurrentStateName);

		// A second Escape reopens the prompt; ConsoleOutputOf captures what the Ok click writes,
		// and the test expects the quit call in that output.
		Input.SetKeyDown(KeyCode.Escape);
		TestGame.RunUntil(() => GameObject.Find(prompt + "/Ok") != null);
		Assert.Contains("Application.Quit", ConsoleOutputOf(() => Click(prompt + "/Ok")));
	}

	/// <summary>
	/// Shared by PauseTheFirstLevel and the tests that start from the pause dialog.
	/// </summary>
	private const string pause = "UI Root/Camera/Level/LevelPause/LevelPause/Dialog";

	// The first level played to its fight and paused with the Hud's pause button.
	private static void PauseTheFirstLevel()
	{
		PlayTheFirstStageFromTheMap();
		ClickThroughTheDialogue();
		TestGame.RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Play");
		Click("UI Root/Camera/Game/Hud/Pause");
		TestGame.RunUntil(() => GameObject.Find(pause + "/Settings") != null);
	}

	[Fact]
	public void ThePausesSettingsButtonOpensTheSettingsAndClosingThemReturnsToThePause()
	{
		PauseTheFirstLevel();

		Click(pause + "/Settings");
		TestGame.RunUntil(() => GameObject.Find("UI Root/Camera/Settings/Settings/Dialog/Close") != null);
		Assert.Equal("On", MainGUIFSM.Instance.SettingsFSM.CurrentStateName);
		Click("UI Root/Camera/Settings/Settings/Dialog/Close");
		TestGame.RunUntil(() => MainGUIFSM.Instance.SettingsFSM.CurrentStateName == "Off");
		Assert.Equal("Pause", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
		Assert.NotNull(GameObject.Find(pause + "/Resume"));
	}

	[Fact]
	public void EscapeOnAConfirmationOverThePauseClosesOnlyTheConfirmation()
	{
		PauseTheFirstLevel();
		// Restart asks for confirmation through the dialog popup machine rather than leaving the
		// level.
		Click(pause + "/Restart");
		TestGame.RunUntil(() => MainGUIFSM.Instance.DialogPopupFSM.CurrentStateName == "On");

		// The first Escape closes only the confirmation and keeps the pause; the second one closes
		// the pause, so the splash machine goes Off.
		Input.SetKeyDown(KeyCode.Escape);
		Engine.Step(1f / 30f);
		Assert.Equal("Off", MainGUIFSM.Instance.DialogPopupFSM.CurrentStateName);
		Assert.Equal("Pause", MainGUIFSM.Instance.SplashFSM.CurrentStateName);

		Input.SetKeyDown(KeyCode.Escape);
		Engine.Step(1f / 30f);
		Assert.Equal("Off", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
	}

	[Fact]
	public void EscapeDuringALevelsIntroLeavesTheLevelForTheMap()
	{
		PlayTheFirstStageFromTheMap();
		TestGame.RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Intro");

		// Escape during the intro is expected to end the level within one frame: the main machine
		// returns to Map and the play machine goes Off.
		Input.SetKeyDown(KeyCode.Escape);
		Engine.Step(1f / 30f);
		Assert.Equal("Map", MainGUIFSM.Instance.MainFSM.CurrentStateName);
		Assert.Equal("Off", MainGUIFSM.Instance.PlayFSM.CurrentStateName);
	}
}

using System.Linq;
using TrollsModel;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The player's way through the first level, as the host hands on the clicks: the menu's play button, the first stage
/// on the map, the preview's play button, the cutscene's pages, the dialogue's bubbles, the tutorial's moves of its troll,
/// then the victory panel; the level's game log that the game server gets; and a lost level's tip.
/// </summary>
[Collection("Engine")]
public class PlayFromTheMapTests : GameOnAFreshSave
{
	public PlayFromTheMapTests()
	{
		StartTheGame();
	}

	[Fact]
	public void TheFirstLevelsStoryLeadsIntoItsTutorialWhichWinsItAndUnlocksTheNextStage()
	{
		StageDesc first = StageRegistry.Tutorial_1, second = StageRegistry.Tutorial_2;
		int gold = GameProgress.Instance.Gold.Value;
		Assert.False(Campaign.Instance.IsStageUnlocked(second));

		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		Wait(2);
		Click("Campaign/Stages/Stage1");
		Wait(1);
		Assert.Equal("Pause", MainGUIFSM.Instance.SplashFSM.CurrentStateName);
		Click("UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Play");

		// The cutscene: a click on the shown page moves on to the next, whose image is loaded.
		const string pages = "UI Root/Camera/Cutscenes/Cutscene01/Pages/";
		RunUntil(() => MainGUIFSM.Instance.MainFSM.CurrentStateName == "Cutscene01");
		var content = GameObject.Find("UI Root/Camera/Cutscenes/Cutscene01").GetComponent<CutsceneContent>();
		RunUntil(() => content.CurrentIndex == 0);
		Click(pages + "Cutscene01_01");
		Assert.Equal(1, content.CurrentIndex);
		Assert.NotNull(GameObject.Find(pages + "Cutscene01_02/Texture").GetComponent<UITexture>().mainTexture);
		Click(pages + "Cutscene01_02");

		// The dialogue: a bubble a click, each with its text key.
		foreach (string side in new[] { "Left", "Right" })
		{
			RunUntil(() => GameObject.Find("UI Root/Camera/Dialogue/" + side) != null);
			string text = GameObject.Find("UI Root/Camera/Dialogue/" + side + "/Text").GetComponent<UILabel>().text;
			Assert.Equal(side == "Left" ? "Dialogue_Tutorial_1_01" : "Dialogue_Tutorial_1_02", text);
			Click("UI Root/Camera/Dialogue/" + side);
		}

		// The tutorial: Buster, placed by its setup, is moved into the lane of each viking it sends.
		RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Play");
		Stage stage = Stage.Instance;
		Troll buster = Assert.Single(stage.Registry.GetEntities<Troll>());
		UILabel label = GameObject.Find("UI Root/Camera/Game/Tutorial/Message").transform.Find("Bottom").GetComponent<UILabel>();
		RunUntil(() => label.text == "Drag Buster to intercept");
		Click("Grid(Clone)/7,1");
		Click("Grid(Clone)/7,2");
		RunUntil(() => label.text == "Buster heals when resting");
		Assert.Equal(new Grid(7, 2), buster.Grid);
		RunUntil(() => label.text == "Drag Buster to intercept");
		Click("Grid(Clone)/7,2");
		Click("Grid(Clone)/2,3");
		stage.Score = 40;
		RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Victory");
		Assert.Contains("TutorialFighter", GameProgress.ActiveAccountData.ScriptedEventsCompleted);
		Assert.True(Singleton<LevelStats>.Instance.IsWon);
		Assert.True(GameProgress.Instance.IsStageCompleted(first));
		Assert.Equal(gold + 110, GameProgress.Instance.Gold.Value);
		Assert.True(Campaign.Instance.IsStageUnlocked(second));

		Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue");
		Wait(2);
		Assert.Equal("Map", MainGUIFSM.Instance.MainFSM.CurrentStateName);
		Assert.Same(second, stage.Current);
		Assert.NotNull(GameObject.Find("Campaign/Stages/Stage2/Unlocked"));

		// The game log of the level goes to the game server with the player's next update.
		RunUntil(() => GameLog() != null);
		GameLogUpdate log = GameLog();
		Assert.Equal("Victory", log.Status);
		Assert.Equal(40, log.Score);
		Assert.Equal(110, log.GoldGained);
		Assert.NotNull(log.ClientVersion);
	}

	private static GameLogUpdate GameLog()
	{
		string me = Singleton<BrimedorUserService>.Instance.MyId;
		return Server.Requests.Where(request => request.Key == "UpdatePlayer")
			.Select(request => RestTools.JsonToObject<PlayerUpdateRequest>(request.Value))
			.Where(update => update._id == me && update.GameLogs != null).SelectMany(update => update.GameLogs).FirstOrDefault();
	}

	[Fact]
	public void WinningTheStageBeforeTheFirstOfferStageOffersTheReviewAndOnALaterTryALikeThatOpensThePage()
	{
		ShopInventory.Instance.Unlock();
		Campaign.Instance.UnlockStage(StageRegistry.Forest_6);
		// The offer cycle: the review on the first two tries, none on the next two, then the like; a try a start.
		for (int attempt = 1; attempt <= 5; attempt++)
		{
			if (attempt > 1)
			{
				RestartTheGame();
			}
			WinTheStageFromTheMap("Campaign/Stages/Forest6");
			Assert.True(Campaign.Instance.IsStageUnlocked(OfferService.Instance.FirstOfferStage));
			string log = ConsoleOutputOf(() => { Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue"); Wait(1); });
			Assert.Equal(attempt <= 2, log.Contains("Analytics: AskForReview") && log.Contains("Etcetera: review"));
		}
		Assert.Equal(1, GameProgress.Instance.FindOffer(OfferRegistry.FacebookLikeOffer).ViewCount);
		Click("UI Root/Camera/Popup/DialogPopup/DialogPopup/Ok");

		Assert.True(GameProgress.Instance.AskedForFacebookLike);
	}

	[Fact]
	public void TheCutsceneIsSkippedAgainOnASecondTry()
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		for (int attempt = 0; attempt < 2; attempt++)
		{
			RunUntil(() => GameObject.Find("UI Root/Camera/Map/Map") != null);
			Click("Campaign/Stages/Stage1");
			RunUntil(() => GameObject.Find("UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Play") != null);
			Click("UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Play");
			SkipTheCutscene();
			// The level goes on to its intro; Escape leaves it for the map and the second try.
			RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Intro");
			Assert.Equal("Play", MainGUIFSM.Instance.MainFSM.CurrentStateName);
			Input.SetKeyDown(KeyCode.Escape);
			Engine.Step(1f / 30f);
		}
	}

	[Fact]
	public void ALostLevelShowsATipThatTheSaveRecords()
	{
		Campaign.Instance.UnlockStage(StageRegistry.Tutorial_2);
		PlayTheStageFromTheMap("Campaign/Stages/Stage2");

		// No troll is placed: a viking crosses the line.
		Wait(30);
		Assert.Equal("Defeat", MainGUIFSM.Instance.PlayFSM.CurrentStateName);
		Assert.Equal("Tip: Place a troll in the lane of each viking before it reaches your line.",
			GameObject.Find("UI Root/Camera/Level/LevelDefeat/LevelDefeat/Panel/Regular/Tip").GetComponent<UILabel>().text);
		GameProgressData saved = Protobufs.StringToData<GameProgressData>(PlayerPrefs.GetString("GameProgress"));
		Assert.Contains("HoldLine", saved.Accounts[saved.AccountIndex].TipsViewed);
	}

	[Fact]
	public void TheSecondStagesTwoVikingsComeItsSpawnIntervalApart()
	{
		Campaign.Instance.UnlockStage(StageRegistry.Tutorial_2);
		PlayTheStageFromTheMap("Campaign/Stages/Stage2");
		RunUntil(() => Stage.Instance.Registry != null && Stage.Instance.Registry.GetEntities<Viking>().Count > 0);

		// Its one trickle block, without randomization, spawns a viking every 2 s.
		Wait(1.5f);
		Assert.Single(Stage.Instance.Registry.GetEntities<Viking>());
		Wait(1);
		Assert.Equal(2, Stage.Instance.Registry.GetEntities<Viking>().Count);
	}

	[Fact]
	public void OnceTheFirstAdStagesAreOpenAnInterstitialIsAskedAfterALevelAndAVideoForcedBeforeOne()
	{
		Campaign.Instance.UnlockStage(StageRegistry.Tutorial_2);
		WinTheStageFromTheMap("Campaign/Stages/Stage2");
		Assert.Contains("Analytics: ShowInterstitialAdFailed Source=LevelComplete",
			ConsoleOutputOf(() => Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue")));

		Wait(2);
		Vungle.SupplyAdForTest(30, 30);
		Click("Campaign/Stages/Stage2");
		Wait(1);
		Click("UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Play");
		Assert.False(Vungle.isAdvertAvailable());
		Assert.Equal(1, AdService.Instance.ForcedVideoShowAttempts);
		Wait(9);
		Assert.Equal("Play", MainGUIFSM.Instance.PlayFSM.CurrentStateName);
	}

	[Fact]
	public void OnASavePastEveryShippedStageTheSwordQuestSavesItsKilledSwordVikings()
	{
		foreach (StageDesc stage in StageRegistry.Items) Campaign.Instance.UnlockStage(stage);
		GameProgress.SetQuestData(QuestRegistry.FindByName("QuestDefeatVikingMeleeSword"), 0f, false);
		Wait(1);
		RestartTheGame();
		Assert.Equal("QuestDefeatVikingMeleeSword", QuestService.CurrentQuest.Name);

		// The second stage's level has two sword vikings of the quest's four.
		WinTheStageFromTheMap("Campaign/Stages/Stage2");
		Wait(1);

		GameProgressData saved = Protobufs.StringToData<GameProgressData>(PlayerPrefs.GetString("GameProgress"));
		Assert.Equal(0.5f, saved.Accounts[saved.AccountIndex].Quest.Progress);
	}
}

using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The player's way through the first level, as the host hands on the clicks: the menu's play button, the first stage
/// on the map, the preview's play button, the troll card and a tile in the vikings' lane, then the victory panel.
/// </summary>
[Collection("Engine")]
public class PlayFromTheMapTests : GameOnAFreshSave
{
	public PlayFromTheMapTests()
	{
		TestGame.Start(save);
		// The account comes from the game server: the start waits for its answer.
		TestGame.RunUntil(() => GameProgress.IsLoaded && SceneService.IsAllScenesLoaded && Campaign.HasInstance() && Campaign.Instance.Initialized);
	}

	[Fact]
	public void TheFirstLevelIsWonFromTheMapAndUnlocksTheNextStage()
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
		Wait(9);
		Assert.Equal("Play", MainGUIFSM.Instance.PlayFSM.CurrentStateName);

		Stage stage = Stage.Instance;
		Click("UI Root/Camera/Game/Hud/Trolls/Slot1");
		Click("Grid(Clone)/3,2");
		Troll troll = Assert.Single(stage.Registry.GetEntities<Troll>());
		Assert.Equal(new Grid(3, 2), troll.Grid);
		Assert.Equal(stage.Level.Food - 50, stage.Food.Value);
		Assert.Null(GameObject.Find("UI Root/Camera/Level/LevelVictory/LevelVictory"));

		Wait(20);
		Assert.Equal("Victory", MainGUIFSM.Instance.PlayFSM.CurrentStateName);
		Assert.True(Singleton<LevelStats>.Instance.IsWon);
		Assert.True(GameProgress.Instance.IsStageCompleted(first));
		Assert.Equal(gold + 110, GameProgress.Instance.Gold.Value);
		Assert.True(Campaign.Instance.IsStageUnlocked(second));

		Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue");
		Wait(2);
		Assert.Equal("Map", MainGUIFSM.Instance.MainFSM.CurrentStateName);
		Assert.Same(second, stage.Current);
		Assert.NotNull(GameObject.Find("Campaign/Stages/Stage2/Unlocked"));
	}

	// The stage's level from the map, won with a troll in the vikings' lane, up to its victory panel.
	private static void WinTheStageFromTheMap(string stageButton)
	{
		Click("UI Root/Camera/MainMenu/MainMenuPanel/Play");
		Wait(2);
		Click(stageButton);
		Wait(1);
		Click("UI Root/Camera/Level/LevelPreview/LevelPreview/Dialog/Play");
		Wait(9);
		Click("UI Root/Camera/Game/Hud/Trolls/Slot1");
		Click("Grid(Clone)/3,2");
		Wait(20);
	}

	[Fact]
	public void WinningTheStageBeforeTheFirstOfferStageOffersALikeThatOpensThePage()
	{
		ShopInventory.Instance.Unlock();
		Campaign.Instance.UnlockStage(StageRegistry.Forest_6);
		WinTheStageFromTheMap("Campaign/Stages/Forest6");
		Assert.True(Campaign.Instance.IsStageUnlocked(OfferService.Instance.FirstOfferStage));

		Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue");
		Wait(1);
		Assert.Equal(1, GameProgress.Instance.FindOffer(OfferRegistry.FacebookLikeOffer).ViewCount);
		Click("UI Root/Camera/Popup/DialogPopup/DialogPopup/Ok");

		Assert.True(GameProgress.Instance.AskedForFacebookLike);
	}

	[Fact]
	public void OnceTheFirstAdStagesAreOpenAnInterstitialIsAskedAfterALevelAndAVideoForcedBeforeOne()
	{
		WinTheStageFromTheMap("Campaign/Stages/Stage1");
		var output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try { Click("UI Root/Camera/Level/LevelVictory/LevelVictory/Panel/Continue"); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("Analytics: ShowInterstitialAdFailed Source=LevelComplete", output.ToString());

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
}

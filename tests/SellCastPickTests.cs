/*
 * Plays campaign stages through the HUD and recruit screens. The constructor starts a fresh game
 * for each test. PlayFromTheMap unlocks a stage and waits until the play FSM reaches the state the
 * stage opens in. Place clicks a troll slot onto a grid tile, and TrollAt looks up what stands on
 * a tile afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Selling a troll, casting a spell and picking the cards of a level, through the level's screen as the host hands on
/// the clicks: the second stage sells, the third lets the player pick, with the fireball forced into its spell slot.
/// </summary>
[Collection("Engine")]
public class SellCastPickTests : GameOnAFreshSave
{
	private const string Hud = "UI Root/Camera/Game/Hud";
	private const string Recruit = "UI Root/Camera/Level/Recruit/Recruit";

	/// <summary>
	/// xUnit builds a new instance per test, so each test begins on its own freshly started game.
	/// </summary>
	public SellCastPickTests()
	{
		StartTheGame();
	}

	/// <summary>
	/// Unlocks the stage first so its map button can be played, then waits for the given play-FSM
	/// state plus one second before returning the running stage.
	/// </summary>
	private static Stage PlayFromTheMap(StageDesc stageDesc, string button, string state)
	{
		Campaign.Instance.UnlockStage(stageDesc);
		PlayTheStageFromTheMap("Campaign/Stages/" + button);
		TestGame.RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == state);
		Wait(1);
		return Stage.Instance;
	}

	private static Troll TrollAt(Stage stage, int x, int y)
	{
		// Returns null when no troll stands on the tile, which the tests use to detect a refused
		// placement or a sale.
		return stage.Registry.GetEntities<Troll>().FirstOrDefault(troll => troll.Grid.Equals(new Grid(x, y)));
	}

	private static void Place(string slot, int x, int y)
	{
		Click(Hud + "/Trolls/" + slot);
		Click("Grid(Clone)/" + x + "," + y);
	}

	[Fact]
	public void TwoSoldTrollsRefundATrollInAnotherLaneAndAnEmptyTileSellsNothing()
	{
		Stage stage = PlayFromTheMap(StageRegistry.Tutorial_2, "Stage2", "Play");
		Place("Slot1", 3, 0);
		Place("Slot1", 3, 1);
		// Two fighters at 50 each use up all the food, so the third placement below is refused.
		Assert.Equal(0, stage.Food.Value);
		Place("Slot1", 3, 2);
		Assert.Null(TrollAt(stage, 3, 2));

		Click(Hud + "/Sell");
		// An empty tile sells nothing and leaves the grid in sell mode.
		Click("Grid(Clone)/5,0");
		Assert.Equal("SellTroll", MainGUIFSM.Instance.GridFSM.CurrentStateName);
		Assert.Equal(0, stage.Food.Value);
		Click("Grid(Clone)/3,0");
		Assert.Null(TrollAt(stage, 3, 0));
		// A sale ends sell mode, so selling the second troll needs another click on Sell.
		Assert.Equal("Normal", MainGUIFSM.Instance.GridFSM.CurrentStateName);
		Click(Hud + "/Sell");
		Click("Grid(Clone)/3,1");
		// Each fighter cost 50 and comes back at half its cost.
		Assert.Equal(50, stage.Food.Value);

		// The 50 refunded from the two sales now buy a fighter in the third lane, spending the
		// food back to 0.
		Place("Slot1", 3, 2);
		Assert.NotNull(TrollAt(stage, 3, 2));
		Assert.Equal(0, stage.Food.Value);
	}

	[Fact]
	public void TheFireballIsRefusedWithoutAChargeAndWithTheRewardsChargeHitsTheVikingsOnItsTile()
	{
		// Added before the stage starts so the level puts it into its initial unlocked spell slot.
		Card fireball = Deck.Instance.AddCard(CardRegistry.CardSpell_SP_Fireball);
		Stage stage = PlayFromTheMap(StageRegistry.Tutorial_3, "Stage3", "TrollSelect");
		Assert.Same(fireball, LevelCards.Instance.GetCard(Deck.InitialUnlockedSpellSlot));
		Click(Recruit + "/Fight");
		Viking viking = null;
		// The assignment inside the condition captures the first viking that has walked to column
		// 8 or lower.
		TestGame.RunUntil(() => (viking = stage.Registry.GetEntities<Viking>().FirstOrDefault(v => v.Grid.x <= 8)) != null);
		string tile = "Grid(Clone)/" + viking.Grid.x + "," + viking.Grid.y;
		int gold = GameProgress.Instance.Gold.Value;

		// No charge, and the spell costs more gold than the player has.
		Click(Hud + "/Spells/Slot1");
		Assert.Equal("Normal", MainGUIFSM.Instance.GridFSM.CurrentStateName);
		// A direct cast is refused too: the viking keeps full hit points and no gold is spent.
		stage.UseSpell(viking.Grid, fireball);
		Wait(0.5f);
		Assert.Equal(viking.MaxHitPoints, viking.HitPoints);
		Assert.Equal(gold, GameProgress.Instance.Gold.Value);

		// The reward's single charge arms the slot; the click then enters targeting, and the hit
		// uses the charge up.
		Deck.Instance.AddCardReward(new CardReward { Card = CardRegistry.CardSpell_SP_Fireball, Charges = 1 });
		Wait(0.1f);
		Click(Hud + "/Spells/Slot1");
		Assert.Equal("TargetSpell", MainGUIFSM.Instance.GridFSM.CurrentStateName);
		Click(tile);
		Wait(0.5f);
		Assert.Equal(2, stage.VikingsRemoved);
		Assert.Equal(0, fireball.Charges);
	}

	[Fact]
	public void TheStageKeepsItsSpellWithoutAVisualAndClearingCooldownsReadiesIt()
	{
		Stage stage = PlayFromTheMap(StageRegistry.Tutorial_2, "Stage2", "Play");
		Ability lightning = stage.GetSpell(SpellRegistry.Items.Find(spell => spell is LightningAbilityDesc));
		// Starts a full cooldown so ClearCooldown has something to clear.
		lightning.SetCooldown(lightning.Desc.Cooldown);

		stage.ClearCooldown();
		Assert.True(lightning.CooldownProgress.Done);
	}

	[Fact]
	public void ThePlayerPicksTwoCardsStartsTheFightAndPlacesAPickedTroll()
	{
		Deck.Instance.AddCard(CardRegistry.CardTroll_Miner);
		Deck.Instance.AddCard(CardRegistry.CardTroll_Fighter);
		Stage stage = PlayFromTheMap(StageRegistry.Tutorial_3, "Stage3", "TrollSelect");
		Assert.Null(LevelCards.Instance.GetCard(0));

		// Cards fill the level's slots in click order, Miner into 0 and Fighter into 1, and both
		// are saved as the selection.
		Click(Recruit + "/Trolls/Grid/CardTroll_Miner");
		Click(Recruit + "/Trolls/Grid/CardTroll_Fighter");
		Assert.Same(CardRegistry.CardTroll_Miner, LevelCards.Instance.GetCard(0).Desc);
		Assert.Same(CardRegistry.CardTroll_Fighter, LevelCards.Instance.GetCard(1).Desc);
		Assert.Equal(2, GameProgress.Instance.FindSelectedCards(0).Count);
		Wait(1);
		// Picking alone doesn't start the fight; the FSM stays in TrollSelect until Fight is
		// clicked.
		Assert.Equal("TrollSelect", MainGUIFSM.Instance.PlayFSM.CurrentStateName);

		Click(Recruit + "/Fight");
		TestGame.RunUntil(() => MainGUIFSM.Instance.PlayFSM.CurrentStateName == "Play");
		Wait(1);
		Place("Slot1", 2, 0);
		// HUD slot 1 holds level card 0, so the troll placed is the Miner's.
		Assert.Same(CardRegistry.CardTroll_Miner.Troll, TrollAt(stage, 2, 0).Desc);
	}
}

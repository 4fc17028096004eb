/*
 * Shows one multiplayer game between the local player and an opponent: names, statuses, pictures,
 * round number, head-to-head record, and the play and forfeit buttons. The game is chosen by
 * GameId, whose setter looks it up through MultiplayerService. Game is then replaced whenever the
 * service reports an update for the same id. While enabled, the view listens to both the single
 * and the bulk game events. Show switches the main GUI state machine before setting the id and
 * drawing. OnPlayClick picks the stage for the current round and restarts it one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class MultiplayerLevelView : Singleton<MultiplayerLevelView>
{
	[SerializeField]
	private UILabel playerName1;
	[SerializeField]
	private UILabel playerName2;
	[SerializeField]
	private UILabel playerStatus1;
	[SerializeField]
	private UILabel playerStatus2;
	[SerializeField]
	private UILabel roundCount;
	[SerializeField]
	private UIButton playButton;
	[SerializeField]
	private UIButton forfeitButton;
	[SerializeField]
	private UILabel statusText;
	[SerializeField]
	private UILabel statsValue;

	[SerializeField]
	private UserPicture playerPicture1;
	[SerializeField]
	private UserPicture playerPicture2;
	
	/// <summary>
	/// GameId is read from Game, so it is null whenever no game is held, and each method that
	/// checks it returns early then.
	/// </summary>
	public string GameId
	{
		get { return Game != null ? Game._id : null; }
		set { Game = Singleton<MultiplayerService>.Instance.FindGameById(value); }
	}

	public MultiplayerGame Game { get; private set; }

	public void OnEnable()
	{
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.GameUpdatedEvent += UpdateGame;
			Singleton<MultiplayerService>.Instance.GamesUpdatedEvent += UpdateGames;
		}

		// Without a chosen game there is nothing to draw yet; Show draws once it has set the id.
		if (string.IsNullOrEmpty(GameId))
		{
			return;
		}

		UpdateLayout();
	}

	/// <summary>
	/// Bulk updates are passed one by one through UpdateGame, so only the game with the held id
	/// counts.
	/// </summary>
	private void UpdateGames(List<MultiplayerGame> games)
	{
		foreach (MultiplayerGame game in games)
		{
			UpdateGame(game);
		}
	}

	public void UpdateGame(MultiplayerGame multiplayerGame)
	{
		if (string.IsNullOrEmpty(GameId))
		{
			return;
		}

		// Updates for other games are ignored; the game handed in replaces the one held.
		if (GameId == multiplayerGame._id)
		{
			Game = multiplayerGame;
			UpdateLayout();
		}
	}

	public void OnDisable()
	{
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.GameUpdatedEvent -= UpdateGame;
			Singleton<MultiplayerService>.Instance.GamesUpdatedEvent -= UpdateGames;
		}
	}

	private void UpdateLayout()
	{
		if (string.IsNullOrEmpty(GameId))
		{
			return;
		}

		playerName1.text = Game.Me.Name;
		playerName2.text = Game.Opponent.Name;

		playerStatus1.text = Game.Me.StatusLoc;
		// The opponent's own status appears only when both players are on the same round; e.g.
		// with the player on round 2 and the opponent on 3, the "Ready" text is shown instead.
		playerStatus2.text = Game.Me.RoundCount == Game.Opponent.RoundCount ? Game.Opponent.StatusLoc : LocalizationExt.Get("Game.PlayerStatus.Ready");

		playerPicture1.User = Singleton<UserService>.Instance.Me;
		playerPicture2.User = Singleton<UserService>.Instance.FindUserByIds(Game.Opponent);

		// RoundCount starts at zero, so 0 is shown as "1"; invariant culture keeps the digits the
		// same in every locale.
		roundCount.text = (Game.Me.RoundCount + 1).ToString(CultureInfo.InvariantCulture);

		playButton.isEnabled = Game.Me.Ready;

		playButton.gameObject.SetActive(Game.Me.Ready);
		forfeitButton.isEnabled = Game.Me.Ready;
		// Forfeit stays visible until the game is done, but it can be pressed only when the player
		// is ready.
		forfeitButton.gameObject.SetActive(!Game.Done);

		if (statusText != null)
		{
			statusText.text = LocalizationExt.Get("Game.Status." + Game.Status);
		}

		UpdateStats();
	}

	/// <summary>
	/// Shows the player's wins and losses against this opponent as "W-L", e.g. WinCount 3 and
	/// LossCount 1 give "3-1". It shows "0-0" when the versus list is empty, there is no opponent,
	/// or no entry matches the opponent's PlayerId.
	/// </summary>
	private void UpdateStats()
	{
		if (statsValue == null)
		{
			return;
		}
		string statsText = "0-0";

		// Find the wins vs opponent
		var versus = Singleton<MultiplayerService>.Instance.ServerPlayer.Versus;
		if( versus != null && versus.Length > 0 )
		{
			var opponent = Game.Opponent;
			
			if (opponent != null)
			{
				ServerPlayer.VersusData versusAgainst = null;
				foreach (var playerData in versus)
				{
					Log.Warn("GUI", playerData._id + " " + opponent.PlayerId, GameObject);
					if (playerData._id == opponent.PlayerId)
					{
						versusAgainst = playerData;
						// Only the first entry with the opponent's id is used.
						break;
					}
				}

				if (versusAgainst != null)
				{
					statsText = "" + versusAgainst.WinCount + "-" + versusAgainst.LossCount;
				}
				else
				{
					Log.Warn("GUI", "Versus not found against " + opponent.PlayerId, GameObject);
				}
			}
			else
			{
				Log.Warn("GUI", "Opponent not found.", GameObject);
			}
		}
		else
		{
			Log.Warn("GUI", "Versus list not found.", GameObject);
		}

		statsValue.text = statsText;
	}

	public void OnForfeitClick()
	{
		// Both buttons are disabled before the request; the next UpdateLayout sets isEnabled again
		// from Me.Ready.
		forfeitButton.isEnabled = false;
		playButton.isEnabled = false;
		Singleton<MultiplayerService>.Instance.ForfeitGame(GameId);
	}

	public void OnPlayClick()
	{
		StageDesc[] stages = Constants.Instance.MultiplayerCampaign.Stages;

		if (stages == null || stages.Length == 0)
		{
			Log.ErrorNullRef("GUI", "Constants.MultiplayerCampaign.Levels", GameObject);
			return;
		}

		MultiplayerGame myGame = Game;

		// The round number indexes the stage list, e.g. RoundCount 3 of 5 stages gives stages[3].
		// Once rounds run past the end, the stage FindLast returns is used.
		PausableSingleton<Stage>.Instance.Current = myGame.Me.RoundCount < stages.Length ? stages[ myGame.Me.RoundCount] : stages.FindLast();
		PausableSingleton<MultiplayerLevel>.Instance.Game = myGame;

		StartCoroutine(PlayCoroutine());
	}

	private IEnumerator PlayCoroutine()
	{
		// Play(false) runs one frame after Stop, not in the same frame.
		PausableSingleton<Stage>.Instance.Stop();
		yield return null;
		PausableSingleton<Stage>.Instance.Play(false);
	}

	public static void Show(MultiplayerGame gameToShow)
	{
		Singleton<MainGUIFSM>.Instance.MainFSM.Go("MultiplayerLevel");
		// Setting GameId looks the game up again from the service by this id, rather than keeping
		// gameToShow itself.
		Instance.GameId = gameToShow._id;
		Instance.UpdateLayout();
	}
}

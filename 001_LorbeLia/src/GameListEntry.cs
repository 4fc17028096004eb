/*
 * Shows one multiplayer game in the list and sends its buttons to the service and the level view.
 * Setting Game redraws the labels and opponent picture at once. Play opens the game; forfeit
 * disables the play button and asks the service to forfeit by the game's id.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameListEntry : MonoBehaviour
{
	[SerializeField] private UILabel playerNameLabel;
	[SerializeField] private UILabel roundNumberLabel;
	[SerializeField] private UILabel statusLabel;
	[SerializeField] private UIButton playButton;
	[SerializeField] private UILabel playButtonLabel;
	[SerializeField] private UIButton forfeitButton;
	[SerializeField] private UILabel ageLabel;
	[SerializeField] private UserPicture userPicture;
	
	private MultiplayerGame game;
	
	public MultiplayerGame Game
	{
		get
		{
			return game;
		}
		set
		{
			game = value;
			
			UpdateLayout();
		}
	}
	
	public void UpdateLayout()
	{
		if (Game == null)
			return;

		// With no opponent, the name label keeps its earlier text, while the picture is cleared
		// below.
		if (Game.Opponent != null)
			playerNameLabel.text = Game.Opponent.Name;
		// The round shown is one-based: a RoundCount of 0 displays 1.
		roundNumberLabel.text = (Game.Me.RoundCount + 1).ToString();

		playButtonLabel.text = (Game.Me.Ready ? "Play" : "View").Get();

		statusLabel.text = Game.StatusLoc;
		ageLabel.text = Game.AgeLoc;
		
		userPicture.User = Game.Opponent != null ? Game.Opponent.User : null;
	}

	public void OnClickForfeit()
	{
		playButton.isEnabled = false;
		Singleton<MultiplayerService>.Instance.ForfeitGame(Game._id);
	}

	public void OnClickPlay()
	{
		MultiplayerLevelView.Show(Game);
	}
	
	public UnityEngine.Object GameObject
	{
		get
		{
			return gameObject;
		}
	}
}

/*
 * Keeps a scrollable grid of multiplayer matches in step with the MultiplayerService. While
 * enabled it listens to the service's game and challenge events, and each enable also asks the
 * service to refresh both lists. Every update destroys all existing entries and builds one per
 * match, choosing the prefab by the match's runtime type, then repositions the grid. An accepted
 * challenge opens the level view for its game, or rebuilds the list when that game is not found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class GameList : Singleton<GameList>
{
	[SerializeField] private UILabel refreshLabel;
	[SerializeField] private GameObject gameListPrefab;
	[SerializeField] private GameObject challengeListPrefab;
	[SerializeField] private GameObject headerListPrefab;
	
	[SerializeField] private UIGrid grid;
	
	[SerializeField] private UIScrollView draggablePanel;

	private bool isLoading;

	private bool started;
	
	/// <summary>
	/// Holds the objects made by the last rebuild, so the next rebuild can destroy them.
	/// </summary>
	private readonly List<GameObject> listEntries = new List<GameObject>();
	
	public void OnEnable()
	{
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.GameUpdatedEvent += OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.GamesUpdatedEvent += OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent += OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengesUpdatedEvent += OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent += OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeAcceptedEvent += OnChallengeAccepted;
		}
		
		Refresh();
	}

	private void OnChallengeAccepted(MultiplayerChallenge challenge)
	{
		var game = Singleton<MultiplayerService>.Instance.FindGameByChallengeId(challenge._id);
		if (game != null)
		{
			MultiplayerLevelView.Show(game);
		}
		else
		{
			Log.Warn("GUI", "Cannot show game since it was not found.", GameObject);
			
			// Rebuilds the list from the service's current matches instead of opening a view.
			OnMatchesUpdated();
		}
	}

	public void OnDisable()
	{
		// Mirrors the subscriptions made in OnEnable, so a disabled list does not rebuild; with no
		// service instance there is nothing to remove.
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.GameUpdatedEvent -= OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.GamesUpdatedEvent -= OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeUpdatedEvent -= OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengesUpdatedEvent -= OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeRemovedEvent -= OnMatchesUpdated;
			Singleton<MultiplayerService>.Instance.ChallengeAcceptedEvent -= OnChallengeAccepted;
		}
	}

	public void OnRefresClick()
	{
		Refresh();
	}

	public void Refresh()
	{
		// The label stays on until OnMatchesUpdated turns it off after a rebuild.
		refreshLabel.gameObject.SetActive(true);
		
		if (Singleton<MultiplayerService>.HasInstance())
		{
			Singleton<MultiplayerService>.Instance.RefreshChallenges();
			Singleton<MultiplayerService>.Instance.RefreshGames();
		}
	}
	
	/// <summary>
	/// The parameter is ignored, and its default lets OnChallengeAccepted call this with no
	/// argument.
	/// </summary>
	private void OnMatchesUpdated(object dummy = null)
	{
		foreach (var child in listEntries)
		{
			NGUITools.Destroy(child);
		}		
		listEntries.Clear();

		var matches = Singleton<MultiplayerService>.Instance.Matches;
		// The match index names each entry, zero-padded to six digits: index 7 gives
		// GameListEntry_000007. A match that is neither a game nor a challenge gets no entry but
		// still uses up its index.
		for (var i = 0; i < matches.Count; i++ )
		{
			var match = matches[i];
			
			if (match is MultiplayerGame)
				CreateGame(i, match as MultiplayerGame);
			else if (match is MultiplayerChallenge)
				CreateChallenge(i, match as MultiplayerChallenge);
		}

		// Lays out the children that were just added.
		grid.Reposition();
		
		refreshLabel.gameObject.SetActive(false);
	}

	private void CreateHeader(int index, string header)
	{
		var child = NGUITools.AddChild(grid.gameObject, headerListPrefab);
		child.name = string.Format("GameListEntry_{0:000000}", index);
		var label = child.GetComponentInChildren<UILabel>();
		label.text = header;
		listEntries.Add(label.gameObject);
	}
	
	private void CreateChallenge(int index, MultiplayerChallenge challenge)
	{
		var child = NGUITools.AddChild(grid.gameObject, challengeListPrefab);
		child.name = string.Format("GameListEntry_{0:000000}", index);
		var component = child.GetComponent<ChallengeListEntry>();
		component.Challenge = challenge;
		// The entry's own GameObject is stored here so that the next rebuild destroys it.
		listEntries.Add(component.gameObject);
	}

	private void CreateGame(int index, MultiplayerGame game)
	{
		var child = NGUITools.AddChild(grid.gameObject, gameListPrefab);
		child.name = string.Format("GameListEntry_{0:000000}", index);
		var component = child.GetComponent<GameListEntry>();
		component.Game = game;
		listEntries.Add(component.gameObject);
	}
}

/*
 * Toggles matchmaking. A click enqueues or dequeues with the server and fades the finding, find
 * and cancel labels to match. While queued, Update asks the service to refresh games once
 * PollingTime seconds have passed since the last poll. isWaitingForGame blocks the next poll until
 * a games update arrives. While queued, an update for a new game created by matchmaking opens that
 * game's level view.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------
// PlayMultiplayerButton
//------------------------------------------------------------------------------
public class PlayMultiplayerButton : MonoBehaviour
{
  /// <summary>
  /// Seconds between game refresh polls while queued.
  /// </summary>
  private const float PollingTime = 5;

  [SerializeField]
  private UILabel findingMatchLabel = default;

  [SerializeField]
  private UILabel findMatchLabel = default;

  [SerializeField]
  private UILabel cancelFindingMatchLabel = default;

  private bool isQueued = false;
  private bool isWaitingForGame = false;
  /// <summary>
  /// A negative value means no poll timer is running, and IsTimeForNewPoll stays false.
  /// </summary>
  private float lastPollingTime = -1;

  public void OnEnable()
  {
    UpdateLabels();

    if (Singleton<MultiplayerService>.HasInstance())
    {
      Singleton<MultiplayerService>.Instance.GamesUpdatedEvent += OnGamesUpdated;
      Singleton<MultiplayerService>.Instance.GameUpdatedEvent += OnGameUpdated;
    }
  }

  private void OnGameUpdated(MultiplayerGame game)
  {
    if (!isQueued)
    {
      return;
    }

    // Only brand-new matchmaking games open the view; updates to existing games are ignored.
    if (game.IsNew && game.IsCreatedByMatchmaking)
    {
      MultiplayerLevelView.Show(game);
    }
  }

  private void OnDisable()
  {
    if (Singleton<MultiplayerService>.HasInstance())
    {
      Singleton<MultiplayerService>.Instance.GamesUpdatedEvent -= OnGamesUpdated;
      Singleton<MultiplayerService>.Instance.GameUpdatedEvent -= OnGameUpdated;
    }
  }

  private void OnGamesUpdated(List<MultiplayerGame> games)
  {
    // A null list leaves the wait flag set, so no further poll starts until a non-null update
    // arrives.
    if (games == null)
    {
      return;
    }

    // A games update ends the wait; when not queued, resetting the time to -1 stops further polls.
    isWaitingForGame = false;
    if (!isQueued)
    {
      lastPollingTime = -1;
    }
  }

  public void OnClick()
  {
    if (isQueued)
    {
      Dequeue();
    }
    else
    {
      Enqueue();
    }
  }

  private void Enqueue()
  {
    Singleton<MultiplayerServer>.Instance.Enqueue();
    isQueued = true;
    // Starting the timer here makes the first poll come about 5 seconds after enqueueing.
    lastPollingTime = Time.time;
    UpdateLabels();
  }

  public void Update()
  {
    if (isQueued && !isWaitingForGame && IsTimeForNewPoll())
    {
      // Set before the refresh, so later frames do not poll again while this one is outstanding.
      isWaitingForGame = true;
      lastPollingTime = Time.time;
      Singleton<MultiplayerService>.Instance.RefreshGames();
    }
  }

  private bool IsTimeForNewPoll()
  {
    // After a poll at 10.0 s, the next is allowed once Time.time passes 15.0.
    return lastPollingTime >= 0 && lastPollingTime + PollingTime < Time.time;
  }

  private void Dequeue()
  {
    Singleton<MultiplayerServer>.Instance.Dequeue();
    // lastPollingTime stays set here; Update stops polling because isQueued is false, and the next
    // games update resets the timer.
    isQueued = false;
    UpdateLabels();
  }

  private void UpdateLabels()
  {
    // Finding and cancel fade in over 0.2 s and 0.1 s while queued, and find fades out; dequeuing
    // reverses all three.
    TweenAlpha.Begin(findingMatchLabel.gameObject, 0.2f, isQueued ? 1 : 0);
    TweenAlpha.Begin(findMatchLabel.gameObject, 0.1f, isQueued ? 0 : 1);
    TweenAlpha.Begin(cancelFindingMatchLabel.gameObject, 0.1f, isQueued ? 1 : 0);
  }
}

/*
 * Keeps a nav button's tag counter equal to the number of ready multiplayer games plus ready
 * challenges. It recounts whenever the multiplayer service reports one game or all games updated.
 * Subscriptions follow OnEnable and OnDisable. The initialized flag makes UpdateLayout do nothing
 * until Start has found the nav button, because OnEnable runs before Start.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------
// MultiplayerMapMenuButton
//------------------------------------------------------------------------------
public class MultiplayerMapMenuButton : MonoBehaviour
{
  [SerializeField]
  private NavButton navButton = default;

  private bool initialized = false;

  private void OnEnable()
  {
    if (Singleton<MultiplayerService>.HasInstance())
    {
      Singleton<MultiplayerService>.Instance.GameUpdatedEvent += OnGameUpdated;
      Singleton<MultiplayerService>.Instance.GamesUpdatedEvent += OnGamesUpdated;
    }

    UpdateLayout();
  }

  private void OnDisable()
  {
    if (Singleton<MultiplayerService>.HasInstance())
    {
      Singleton<MultiplayerService>.Instance.GameUpdatedEvent -= OnGameUpdated;
      Singleton<MultiplayerService>.Instance.GamesUpdatedEvent -= OnGamesUpdated;
    }
  }

  private void OnGamesUpdated(List<MultiplayerGame> obj)
  {
    UpdateLayout();
  }

  private void OnGameUpdated(MultiplayerGame multiplayerGame)
  {
    UpdateLayout();
  }

  private void UpdateLayout()
  {
    if (!initialized)
    {
      return;
    }

    if (navButton != null)
    {
      navButton.TagCounter = Singleton<MultiplayerService>.Instance.ReadyGamesCount + Singleton<MultiplayerService>.Instance.ReadyChallengesCount;
    }
    else
    {
      Log.ErrorNullRef("GUI", "navButton", gameObject);
    }
  }

  private void Start()
  {
    if (navButton == null)
    {
      // When none was assigned in the inspector, this falls back to a NavButton on this same
      // object.
      navButton = gameObject.GetComponent<NavButton>();
    }

    // Set before the update so the first real count is written here and not during the earlier
    // OnEnable.
    initialized = true;
    UpdateLayout();
  }
}

/*
 * Shows the current multiplayer opponent's picture and makes it blink when the multiplayer level
 * fires an event. The Opponent property looks up the user for the level's game, and returns null
 * when there is no level or no game. UpdateLayout shows or hides the picture based on that result.
 * Event subscriptions follow OnEnable and OnDisable, and disabling also clears the picture.
 */
using System.Collections;
using UnityEngine;

public class OpponentView : MonoBehaviour
{
  [SerializeField]
  private UserPicture opponentPicture = default;

  private static User Opponent
  {
    get
    {
      if (!PausableSingleton<MultiplayerLevel>.HasInstance())
      {
        return null;
      }

      var game = PausableSingleton<MultiplayerLevel>.Instance.Game;
      return game != null ? Singleton<UserService>.Instance.FindUserByIds(game.Opponent) : null;
    }
  }

  private void OnEnable()
  {
    if (PausableSingleton<MultiplayerLevel>.HasInstance())
    {
      PausableSingleton<MultiplayerLevel>.Instance.FiredEvent += OnFired;
      PausableSingleton<MultiplayerLevel>.Instance.GameChanged += OnGameChanged;
    }

    UpdateLayout();
  }

  private void OnGameChanged(MultiplayerGame multiplayerGame)
  {
    UpdateLayout();
  }

  private void UpdateLayout()
  {
    if (Opponent != null)
    {
      ShowPicture();
    }
    else
    {
      HidePicture();
    }
  }

  private void OnFired(MultiplayerGame.GameEvent gameEvent)
  {
    // Each fire starts its own blink coroutine, and earlier blinks are not stopped.
    StartCoroutine(Blink());
  }

  private IEnumerator Blink()
  {
    var blinkCount = 0;

    // Ten cycles of 0.1 s off and 0.1 s on take about 2 seconds and leave the picture active.
    while (blinkCount < 10)
    {
      opponentPicture.gameObject.SetActive(false);
      yield return new WaitForSeconds(0.1f);
      opponentPicture.gameObject.SetActive(true);
      yield return new WaitForSeconds(0.1f);

      blinkCount++;
    }

    yield return null;
  }

  private void ShowPicture()
  {
    // The property is read once because each read repeats the level check and the user lookup.
    var opponent = Opponent;

    if (opponentPicture == null)
    {
      return;
    }

    opponentPicture.User = opponent;
    opponentPicture.gameObject.SetActive(true);
  }

  private void OnDisable()
  {
    if (PausableSingleton<MultiplayerLevel>.HasInstance())
    {
      PausableSingleton<MultiplayerLevel>.Instance.FiredEvent -= OnFired;
      PausableSingleton<MultiplayerLevel>.Instance.GameChanged -= OnGameChanged;
    }

    HidePicture();
  }

  private void HidePicture()
  {
    if (opponentPicture == null)
    {
      return;
    }

    opponentPicture.User = null;
    opponentPicture.gameObject.SetActive(false);
  }
}

/*
 * Shows the server player's draw, win and loss counts and Elo rating in labels. It refreshes on
 * enable and whenever the multiplayer service raises its player update. UpdateLayout leaves the
 * labels unchanged while there is no service or no player yet. Show switches the main GUI state
 * machine to the stats state.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// MultiplayerStatsView
//------------------------------------------------------------------------------
public class MultiplayerStatsView : Singleton<MultiplayerStatsView>
{
  [SerializeField]
  private UILabel drawCountLabel = default;

  [SerializeField]
  private UILabel winCountLabel = default;

  [SerializeField]
  private UILabel lossCountLabel = default;

  [SerializeField]
  private UILabel eloLabel = default;

  public void OnEnable()
  {
    if (Singleton<MultiplayerService>.HasInstance())
    {
      // The handler refreshes on every player update, not only the first load.
      Singleton<MultiplayerService>.Instance.PlayerUpdatedEvent += OnPlayerLoaded;
    }

    UpdateLayout();
  }

  private void OnPlayerLoaded(ServerPlayer serverPlayer)
  {
    UpdateLayout();
  }

  /// <summary>
  /// Unsubscribing here pairs with OnEnable, so a disabled view gets no updates.
  /// </summary>
  public void OnDisable()
  {
    if (Singleton<MultiplayerService>.HasInstance())
    {
      Singleton<MultiplayerService>.Instance.PlayerUpdatedEvent -= OnPlayerLoaded;
    }
  }

  private void UpdateLayout()
  {
    if (!Singleton<MultiplayerService>.HasInstance())
    {
      return;
    }

    var serverPlayer = Singleton<MultiplayerService>.Instance.ServerPlayer;
    if (serverPlayer == null)
    {
      return;
    }

    drawCountLabel.text = serverPlayer.DrawCount.ToString();
    winCountLabel.text = serverPlayer.WinCount.ToString();
    lossCountLabel.text =serverPlayer.LossCount.ToString();
    eloLabel.text = serverPlayer.Elo.ToString();
  }

  public static void Show()
  {
    MainGUIFSM.Instance.MainFSM.Go("MultiplayerStats");
  }
}

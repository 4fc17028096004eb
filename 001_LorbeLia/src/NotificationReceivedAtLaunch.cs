/*
 * Opens the multiplayer level view for the game named by a push notification that arrived at app
 * launch. The notification stays pending until its game can be found. The first attempt runs when
 * the notification arrives, and each later games refresh retries. Clearing the pending field after
 * a successful lookup stops the retries.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------
// NotificationReceivedAtLaunch
//------------------------------------------------------------------------------
public class NotificationReceivedAtLaunch : ServiceSingleton<NotificationReceivedAtLaunch>
{
  private PushService.PushNotification pushNotificationReceivedAtLaunch;

  protected override void InitializeService()
  {
    // Both services are read here without checks, so they must have instances by the time this
    // service initializes.
    Singleton<PushService>.Instance.NotificationReceivedEvent += OnNotificationReceived;
    Singleton<MultiplayerService>.Instance.GamesUpdatedEvent += OnGamesUpdated;
  }

  /// <summary>
  /// Every games refresh retries navigation while a launch notification is pending.
  /// </summary>
  private void OnGamesUpdated(List<MultiplayerGame> obj)
  {
    if (pushNotificationReceivedAtLaunch != null)
      NavigateToMultiplayerLevelView();
  }

  private void OnNotificationReceived(PushService.PushNotification pushNotification)
  {
    // Notifications received while the app is running are ignored here.
    if (!pushNotification.ReceivedAtLaunch)
    {
      return;
    }

    pushNotificationReceivedAtLaunch = pushNotification;
    NavigateToMultiplayerLevelView();
  }

  private void NavigateToMultiplayerLevelView()
  {
    if (pushNotificationReceivedAtLaunch == null)
    {
      Log.ErrorNullRef("PushService.PushNotification", "pushNotificationReceivedAtLaunch is null");
      return;
    }

    // A failed lookup returns before clearing, so the notification stays pending for the next
    // games refresh.
    var game = Singleton<MultiplayerService>.Instance.FindGameById(pushNotificationReceivedAtLaunch.GameId);
    if (game == null)
    {
      Log.ErrorNullRef("MultiplayerGame", "Game found is null");
      return;
    }

    pushNotificationReceivedAtLaunch = null;
    MultiplayerLevelView.Show(game);
  }
}

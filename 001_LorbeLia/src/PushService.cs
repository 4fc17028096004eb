/*
 * Receives push notifications as raw payload dictionaries, whether remote or local and whether or
 * not they arrived at launch. ToNotification converts each payload into a PushNotification.
 * ProcessNotification then logs it to analytics and passes it to NotificationReceivedEvent
 * listeners, and payloads that cannot be converted are dropped. Registration results are also
 * logged, and multiplayer game and challenge updates trigger a badge count refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class PushService : ServiceSingleton<PushService>
{
    #region Enums
    public enum NotificationType
    {
        /// <summary>
        /// Default value, kept when the payload's type is missing or not recognised.
        /// </summary>
        Unknown,
        ChallengeReceived,
        GameCreated,
        GameUpdated,
        ShopLink
    }
    #endregion

    #region Classes

    /// <summary>
    /// Aggregates high-level push notification information
    /// obtained from a webserver-provided string
    /// </summary>
    public class PushNotification
    {
        public NotificationType Type = NotificationType.Unknown;
        public string ChallengeId;
        public string GameId;
        public string ShopItemName;
        public Dictionary<string, object> Aps;
        public bool ReceivedAtLaunch;
        public bool IsLocal;

        // be nice for debugging
        public override string ToString()
        {
            // Only flags that are set and fields that are non-empty are written, giving for
            // example "{Type=GameCreated ReceivedAtLaunch GameId=42 }".
            StringBuilder buf = new StringBuilder();
            buf.Append("{Type=").Append(Type);
            if (ReceivedAtLaunch)
            {
                buf.Append(" ReceivedAtLaunch");
            }
            if (IsLocal)
            {
                buf.Append(" IsLocal");
            }
            if (!string.IsNullOrEmpty(ChallengeId))
            {
                buf.Append(" ChallengeId=")
                    .Append(ChallengeId)
                        .Append(" ");
            }
            if (!string.IsNullOrEmpty(GameId))
            {
                buf.Append(" GameId=")
                    .Append(GameId)
                        .Append(" ");
            }
            if (!string.IsNullOrEmpty(ShopItemName))
            {
                buf.Append(" ShopItemName=")
                    .Append(ShopItemName)
                        .Append(" ");
            }
            buf.Append("}");
            return buf.ToString();
        }
    }
    #endregion

    /// <summary>
    /// This is a public delegate field rather than an event, so outside code can assign it or
    /// invoke it directly. It is null until a listener is added, which is why it is checked before
    /// each call.
    /// </summary>
    public Action<PushNotification> NotificationReceivedEvent;
    protected override void InitializeService() 
    {
        // The argument of each event is ignored; any game or challenge change just refreshes the
        // badge count.
        MultiplayerService.Instance.GameUpdatedEvent += dummy => { UpdateBadgeCount(); };
        MultiplayerService.Instance.GamesUpdatedEvent += dummy => { UpdateBadgeCount(); };
        MultiplayerService.Instance.ChallengeRemovedEvent += dummy => { UpdateBadgeCount(); };
        MultiplayerService.Instance.ChallengeUpdatedEvent += dummy => { UpdateBadgeCount(); };
        MultiplayerService.Instance.ChallengesUpdatedEvent += dummy => { UpdateBadgeCount(); };
    }

    // convert raw hashtable into PushNotification values object
    private PushNotification ToNotification(IDictionary iDict, bool launch, bool local)
    {
        // Only a Dictionary<string, object> payload is accepted. Any other IDictionary, such as a
        // Hashtable, gives null, and the notification is dropped.
        Dictionary<string, object> dict = iDict as Dictionary<string, object>;

        if (dict == null)
        {
            return null;
        }
        string rawType = HashtableUtil.GetString(dict, "Type");
        var type = NotificationType.Unknown;
        if (!string.IsNullOrEmpty(rawType))
        {
            try
            {
                // Enum.Parse is case-sensitive here: "GameUpdated" matches, while "gameupdated"
                // throws and leaves Unknown. Numeric text such as "2" also parses, giving
                // GameCreated.
                type = (NotificationType)Enum.Parse(typeof(NotificationType), rawType);
            }
            catch (Exception)
            {
                // unknown types stay Unknown
            }
        }

        // The launch and local flags come from the caller, not from the payload.
        var r = new PushNotification()
        {
            Aps = HashtableUtil.GetDict(dict, "aps"),
            ChallengeId = HashtableUtil.GetString(dict, "ChallengeId"),
            GameId = HashtableUtil.GetString(dict, "GameId"),
            IsLocal = local,
            ReceivedAtLaunch = launch,
            ShopItemName = HashtableUtil.GetString(dict, "ShopItemName"),
            Type = type
        };
        return r;
    }

    public void UpdateBadgeCount()
    {
    }

    private void OnRemoteRegistrationFailedEvent(string error)
    {
        // Registration outcomes are only recorded in analytics.
        Analytics.LogEvent("PushNotRegistered");
    }

    private void OnRemoteRegistrationSucceededEvent(string deviceToken)
    {
        Analytics.LogEvent("PushRegistered");
    }

    private void OnUrbanAirshipRegistrationFailedEvent(string error)
    {
        Analytics.LogEvent("UrbanAirshipNotRegistered");
    }

    private void OnUrbanAirshipRegistrationSucceededEvent()
    {
        Analytics.LogEvent("UrbanAirshipRegistered");
    }
    
    private void OnPushIORegistrationCompletedEvent(string error)
    {
    }

    private void OnRemoteNotificationReceived(IDictionary iDict)
    {
        // The four receive handlers differ only in the launch and local flags they pass.
        ProcessNotification(ToNotification(iDict, false, false));
    }

    private void OnRemoteNotificationReceivedAtLaunch(IDictionary iDict)
    {
        ProcessNotification(ToNotification(iDict, true, false));
    }

    private void OnLocalNotificationWasReceived(IDictionary iDict)
    {
        ProcessNotification(ToNotification(iDict, false, true));
    }

    private void OnLocalNotificationWasReceivedAtLaunch(IDictionary iDict)
    {
        ProcessNotification(ToNotification(iDict, true, true));
    }

    /// <summary>
    /// A null notification (unsupported or missing payload) is ignored.
    /// </summary>
    private void ProcessNotification(PushNotification pushNotification)
    {
        if (pushNotification == null)
        {
            return;
        }
        // The flags are logged as the strings "True" or "False", and the type as its enum name.
        Analytics.LogEvent("PushReceived",
            "AtLaunch", pushNotification.ReceivedAtLaunch.ToString(),
            "Local", pushNotification.IsLocal.ToString(),
            "Type", pushNotification.Type.ToString());

        if (NotificationReceivedEvent != null)
        {
            NotificationReceivedEvent(pushNotification);
        }
    }
}

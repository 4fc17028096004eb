/*
 * Debug panel action that posts a fixed test tweet through the Twitter service. If the service is
 * already connected, the tweet composer opens straight away. Otherwise the panel records an
 * analytics event, connects, and opens the composer once the connection succeeds. A failure in
 * either step shows the matching popup. A successful post grants the share reward when one is
 * available, or thanks the player.
 */
using UnityEngine;
using Category = Log.Category;

public class TwitterDebugDataPanel : SocialDataPanel<TwitterService>
{
    public void Post()
    {
        string message = "test tweet";
        if(string.IsNullOrEmpty(message)) {
            Log.ErrorNullRef(Category.Twitter, "message", null);
            return;
        }
        
        PostToFeed(message);
    }

    private void PostToFeed(string message)
    {
        if (Singleton<TwitterService>.Instance.IsConnected)
        {
            Singleton<TwitterService>.Instance.ShowTweetComposer(message, TweetSuccess, Singleton<PopupService>.Instance.ShowShareFailed);
        }
        else
        {
            // The event's Source is this GameObject's name.
            Analytics.LogEvent("TwitterConnect", "Source", name);
            Singleton<TwitterService>.Instance.Connect(() =>
            {
                OnTwitterConnectSuccessWithoutReward(message);
            },Singleton<PopupService>.Instance.ShowConnectFailed);
        }
    }

    private void TweetSuccess(object obj)
    {
        Log.Info(Category.Twitter, "Wall post success", this);

        if (Singleton<TwitterService>.Instance.IsShareRewardAvailable())
        {
            Singleton<TwitterService>.Instance.ReceiveShareReward();
        }
        else
        {
            Singleton<PopupService>.Instance.ShowShareThankYou();
        }
    }

    private void OnTwitterConnectSuccessWithoutReward(string message)
    {
        Log.Info(Category.Twitter, "OnTwitterConnectSuccessWithoutReward", this);
        Singleton<TwitterService>.Instance.ShowTweetComposer(message, TweetSuccess, Singleton<PopupService>.Instance.ShowShareFailed);
    }
}

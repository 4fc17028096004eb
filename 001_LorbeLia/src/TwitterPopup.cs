/*
 * Tweet-editing popup. It shows the supplied message in an editable field, appends a localized
 * footer with a link, and keeps a live character count of the combined text. On Post it sends that
 * text to the Twitter service with the stored callbacks.
 */
using System;
using UnityEngine;

public class TwitterPopup : PopupSingleton<TwitterPopup>
{
    private const int MaxTweetLength = 140;

    [SerializeField] private UIInput input;
    [SerializeField] private IntLabel counter;
    [SerializeField] private UILabel footer;

    private Action<object> onSuccess;
    private Action<string> onFailed;

    public void Open(string message, Action<object> success, Action<string> failed)
    {
        onSuccess = success;
        onFailed = failed;
        footer.text = string.Format("Twitter.Footer".Get(), FacebookService.GetTrollsUrlNoProtocol(LinkSource.TwitterPost));
        input.defaultText = message;
        input.value = message;
        // The limit reserves room for the footer plus the joining space. A 40-character footer
        // leaves 99 for the message, making 140 in total.
        input.characterLimit = MaxTweetLength - (footer.text.Length + 1);
        UpdateCounter();
        Open();
    }

    public void UpdateCounter()
    {
        counter.Value = GetTotalString().Length;
    }

    public void Post()
    {
        Singleton<TwitterService>.Instance.PostToFeed(GetTotalString(), onSuccess, onFailed);
        Close();
    }

    public override void Close()
    {
        // Post has already passed the callbacks on, and the next Open supplies new ones.
        onSuccess = null;
        onFailed = null;
        base.Close();
    }

    private string GetTotalString()
    {
        return input.value + " " +footer.text;
    }
}

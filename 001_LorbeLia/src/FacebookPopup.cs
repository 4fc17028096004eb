/*
 * A popup where the player types a message to post to the wall. Open stores the callbacks, clears
 * the input and updates the counter and the button. Post hands the text and callbacks to
 * FacebookPost before Close clears them, so that order must stay.
 */
using System;
using UnityEngine;

public class FacebookPopup : PopupSingleton<FacebookPopup>
{
    [SerializeField]
    private UIInput input;

    [SerializeField]
    private IntLabel counter;

    [SerializeField]
    private UIButton button;

    private Action onSuccess;

    private Action<string> onFailed;

    public void Open(Action success, Action<string> failed)
    {
        onSuccess = success;
        onFailed = failed;

        input.defaultText = string.Empty;
        input.value = string.Empty;

        UpdateCounter();
        UpdateButton();

        Open();
    }

    public void UpdateCounter()
    {
        // Counts characters typed so far; the input starts empty, so the count starts at 0.
        counter.Value = input.value.Length;
    }

    public void UpdateButton()
    {
        // Posting is possible only with some text.
        button.isEnabled = !string.IsNullOrEmpty(input.value);
    }

    public void Post()
    {
        Singleton<FacebookPost>.Instance.PostToWall(input.value, onSuccess, onFailed);
        Close();
    }

    public override void Close()
    {
        onSuccess = null;
        onFailed = null;

        base.Close();
    }

}

/*
 * Shows a modal gold reward with a title and description, plays a staged set of tweens and
 * effects, and runs a stored action when it closes. Open fills the labels, opens the popup, resets
 * every animation through Stop and then starts the Play coroutine. Play fires the scale and alpha
 * tweens at once and the label, color, effect and extra alpha animations after the configured
 * delay. When the popup's own scene is the loaded level, it opens itself with test values, and in
 * the editor it reopens one second after each close.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class GoldRewardPopup : PopupSingleton<GoldRewardPopup>
{
    // Nodes
    [SerializeField]
    private IntLabel rewardLabel;
    [SerializeField]
    private UILabel titleLabel;
    [SerializeField]
    private UILabel descriptionLabel;
    // Tweens
    [SerializeField]
    private TweenScale scaleTween;
    [SerializeField]
    private TweenAlpha alphaTween;
    [SerializeField]
    private List<TweenLabelColor> labelTweens;
    [SerializeField]
    private List<GameObject> effects;
    [SerializeField]
    private List<TweenColor> colorTweens;
    [SerializeField]
    private List<TweenAlpha> alphaTweens;
    /// <summary>
    /// This action is set on every Open and runs at the start of Close. The notification overload
    /// uses it to close the originating notification.
    /// </summary>
    private Action closeAction;

    /// <summary>
    /// The time in seconds between the first scale/alpha tweens and the second wave of label,
    /// color, effect and alpha animations in Play.
    /// </summary>
    [SerializeField]
    private float delay;

    /// <summary>
    /// Sets up the FSM state names for the popup and fills the label fields with the first matching
    /// objects found in the scene.
    /// </summary>
    public void Reset()
    {
        OnState = new FSMStateName() { FSM = "GoldRewardPopupFSM", State = "On" };
        OffState = new FSMStateName() { FSM = "GoldRewardPopupFSM", State = "Off" };

        rewardLabel = FindObjectOfType<IntLabel>();
        titleLabel = FindObjectOfType<UILabel>();
        descriptionLabel = FindObjectOfType<UILabel>();
    }

    /// <summary>
    /// Opens with fixed sample data only when the current level is this popup's own scene, so the
    /// popup can be run on its own.
    /// </summary>
    public override void Start()
    {
        if (Application.loadedLevelName == Scene)
        {
            Open(1000, "Test", "Test");
        }
    }

    public void Open(Notification not)
    {
        Open(not.GoldReward, NotificationPopupService.GetTitleLoc(not), NotificationPopupService.GetDescriptionLoc(not), () => { CloseNotification(not); });
    }

    private void CloseNotification(Notification notification)
    {
        if(notification != null)
        {
            notification.Close();
        }
    }

    /// <summary>
    /// The order matters: Stop must run before Play starts, so that tweens that already played
    /// rewind to their first frame and effects are switched off before being switched on again.
    /// </summary>
    public void Open(int gold, string title, string description, Action action = null)
    {
        this.closeAction = action;

        this.rewardLabel.Value = gold;
        this.titleLabel.text = title;
        this.descriptionLabel.text = description;

        Open();

        this.Stop();
        StartCoroutine(Play());
    }

    /// <summary>
    /// The scale and alpha tweens start at once. After the delay the remaining groups start in list
    /// order within the same frame.
    /// </summary>
    private IEnumerator Play()
    {
        this.scaleTween.PlayForward();
        this.alphaTween.PlayForward();

        yield return new WaitForSeconds(this.delay);

        foreach (var labelTween in this.labelTweens)
        {
            labelTween.Play();
        }

        foreach (var colorTwen in this.colorTweens)
        {
            colorTwen.PlayForward();
        }

        foreach (var effect in this.effects)
        {
            effect.SetActive(true);
        }

        foreach (var tween in this.alphaTweens)
        {
            tween.PlayForward();
        }
    }

    // Work around to the fact you cannot tell nor change the step mode of tween scales in the ngui editor.
    // Stop to force restart.
    public void Stop()
    {
        this.scaleTween.ResetToBeginning();
        this.alphaTween.ResetToBeginning();

        foreach (var labelTween in this.labelTweens)
        {
            labelTween.ResetToBeginning();
        }

        foreach (var colorTween in this.colorTweens)
        {
            colorTween.ResetToBeginning();
        }

        foreach (var effect in this.effects)
        {
            effect.SetActive(false);
        }

        foreach (var tween in this.alphaTweens)
        {
            tween.ResetToBeginning();
        }
    }

    /// <summary>
    /// The close action runs before the animations are stopped. In the editor, with the popup's
    /// scene loaded directly, the popup is not actually closed but reopened after a second, which
    /// repeats the test.
    /// </summary>
    public override void Close()
    {
        if (this.closeAction != null)
        {
            this.closeAction();
        }

        this.Stop();
        if (Application.isEditor && Application.loadedLevelName == this.Scene)
        {
            StartCoroutine(WaitAndLoadAgain());
        }
        else
        {
            base.Close();
        }
    }

    private IEnumerator WaitAndLoadAgain()
    {
        yield return new WaitForSeconds(1f);

        Open(1000, "Test", "Test");
    }
}

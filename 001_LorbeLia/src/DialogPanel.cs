/*
 * Animates a dialog in and out with four tweens. Open plays them forward, starting the position
 * tween from a given point, and refreshes the anchors of the listed contents. Close plays them in
 * reverse back to the origin and calls the supplied callback when the scale tween finishes.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class DialogPanel : MonoBehaviour
{
    [SerializeField]
    private TweenScale openScaleTween;

    [SerializeField]
    private TweenLocalPosition openPositionTween;

    [SerializeField]
    private TweenColor openColorTween;

    [SerializeField]
    private TweenAlpha openAlphaTween;

    [SerializeField]
    private List<UIRect> rectContents;

    [SerializeField]
    private List<EnvelopContent> envelopContents;

    public void Open(Vector3 position, EventDelegate.Callback turnOff)
    {
        // Clearing the finish callbacks drops the one left by Close, so a reopened dialog is not
        // turned off when its scale tween ends.
        openScaleTween.onFinished.Clear();
        openPositionTween.from = position;
        EventDelegate.Remove(openScaleTween.onFinished, turnOff);
        openPositionTween.PlayForward();
        openScaleTween.PlayForward();
        openColorTween.PlayForward();
        openAlphaTween.PlayForward();

        for (int i = 0; i < envelopContents.Count; i++)
        {
            var envelop = envelopContents[i];
            envelop.UpdateAnchors();
        }

        for (int i = 0; i < rectContents.Count; i++)
        {
            var content = rectContents[i];

            // Null entries in rectContents are skipped.
            if (content != null)
            {
                content.UpdateAnchors();
            }
        }
    }

    public void Close(EventDelegate.Callback turnOff)
    {
        openScaleTween.onFinished.Clear();
        openPositionTween.from = Vector3.zero;
        // Only the scale tween carries the callback, so it fires when that tween's reverse play
        // ends.
        openScaleTween.SetOnFinished(turnOff);
        openPositionTween.PlayReverse();
        openScaleTween.PlayReverse();
        openColorTween.PlayReverse();
        openAlphaTween.PlayReverse();
    }
}

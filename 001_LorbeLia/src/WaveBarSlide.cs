/*
 * Adds a scale rule to the sliding panel and switches off its panel object once the slide-out
 * tween finishes at its start point.
 */
using UnityEngine;

public class WaveBarSlide : VerticalSlide
{
    /// <summary>
    /// Sets the scale from the layout's icon size: IconSize / 2 / 40, so an icon size of 80 gives a
    /// uniform scale of 1.
    /// </summary>
    protected override void Scale()
    {
        float uiSize = Singleton<Layout>.Instance.IconSize / 2;
        float align = uiSize / 40;
        transform.localScale = new Vector3(align, align, 1);
    }

    /// <summary>
    /// Returns early unless the tween sits at factor 0, which is the hidden from position. Only
    /// then is the panel deactivated, after it was activated to measure its bounds.
    /// </summary>
    void OnTweenPositionDone()
    {
        if (tweenPosition == null || tweenPosition.tweenFactor > 0f)
        {
            return;
        }

        panel.gameObject.SetActive(false);
    }
}

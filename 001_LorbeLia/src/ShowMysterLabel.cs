/*
 * Shows one label with the given text, growing it and fading it in over `duration` seconds. Show
 * sets the text and the start time, waits for the duration, then calls Hide, which deactivates the
 * label. The owner must call Update every frame; the label only becomes active there, not in Show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ShowMysterLabel
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private int size;
    [SerializeField]
    private float duration = 1f;

    private bool show;
    /// <summary>
    /// Update acts only while this is positive, so -1 marks the idle state.
    /// </summary>
    private float timeShowing = -1f;

    public void Reset(MonoBehaviour behaviour)
    {
        label = behaviour.GetComponentInChildren<UILabel>();
    }

    public void Hide()
    {
        show = false;
        timeShowing = -1f;
        // Hide reads the label directly, so the label must be assigned before it is called.
        var labelGo = label.gameObject;
        NGUITools.SetActive(labelGo, false);
    }

    public IEnumerator Show(string text)
    {
        label.text = text;
        show = true;
        timeShowing = Time.time;
        yield return new WaitForSeconds(duration);
        Hide();
    }

    public void Update()
    {
        if (show && timeShowing > 0)
        {
            var deltaTime = Time.time - timeShowing;
            var reachedMax = deltaTime > duration;
            if (reachedMax)
            {
                show = false;
                timeShowing = -1f;
                return;
            }
            // While the label is showing, the factor stays below 1, so the index is 0 and the
            // sub-factor equals the factor. For example, with a duration of 2, at 0.5 s the factor
            // is 0.25, so the scale is size times 0.25 and the alpha is 0.25.
            var factor = deltaTime / duration;
            var index = Mathf.FloorToInt(factor);
            var tran = label.transform;
            NGUITools.SetActive(label.gameObject, true);
            var subFactor = factor - index;
            tran.localScale = Vector3.one * size * subFactor;
            label.color = new Color(
                label.color.r,
                label.color.g,
                label.color.b,
                subFactor);
        }
    }
}

/*
 * Shows a list of labels one after another, each for `duration` seconds, growing and fading in
 * across its slot. Show records the start time and waits for the whole sequence. The owner must
 * call Update every frame: it works out which slot the elapsed time falls in, activates only that
 * label, and sets its scale and alpha. Hide deactivates every label and stops the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CountdownLabel
{
    [SerializeField]
    private List<UILabel> labels;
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
        labels = behaviour.GetComponentsInChildren<UILabel>().CreateList();
    }

    public void Hide()
    {
        show = false;
        timeShowing = -1f;
        // Null labels, or labels whose object has gone, are skipped so that Hide can run during
        // teardown.
        foreach (var label in labels)
        {
            if (label == null)
            {
                continue;
            }
            var labelGo = label.gameObject;
            if (labelGo == null)
            {
                continue;
            }
            NGUITools.SetActive(labelGo, false);
        }
    }

    public IEnumerator Show()
    {
        show = true;
        timeShowing = Time.time;
        // The wait of labels.Count times duration matches the end check in Update, so the
        // coroutine and the animation finish together.
        yield return new WaitForSeconds(duration * labels.Count);
    }

    public void Update()
    {
        if (show && timeShowing > 0)
        {
            var deltaTime = Time.time - timeShowing;
            // With 3 labels and a duration of 1, at 1.5 s the factor is 1.5 and the index is 1, so
            // the second label is shown at half size with alpha 0.5. Past 3 s the sequence stops.
            // That early return leaves the labels untouched, so the last one keeps its final scale
            // and alpha until Hide runs.
            var reachedMax = deltaTime > labels.Count * duration;
            if (reachedMax)
            {
                show = false;
                timeShowing = -1f;
                return;
            }
            var factor = deltaTime / duration;
            var index = Mathf.FloorToInt(factor);
            for(var i = 0; i < labels.Count; i++)
            {
                var label = labels[i];
                var tran = label.transform;
                var active = i == index;
                NGUITools.SetActive(label.gameObject, i == index);
                if (active)
                {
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
    }
}

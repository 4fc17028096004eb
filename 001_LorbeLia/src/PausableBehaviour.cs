using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Overridable Update is given a delta which excludes paused time.
/// </summary>
public class PausableBehaviour : PausableCoroutineBehaviour
{
    private bool pauseAll;

    // Use PausableUpdate instead of Update.
    protected virtual void PausableUpdate()
    {
    }

    // For internal use only.
    protected virtual void Update()
    {
        // Turns a change in the shared PauseAll flag into one Pause or Resume, keeping this
        // object's pause count balanced.
        if (!pauseAll && PauseAll)
        {
            Pause();
        }

        if (pauseAll && !PauseAll)
        {
            Resume();
        }

        pauseAll = PauseAll;

        if (!Paused)
        {
            PausableUpdate();
        }
    }

    public IEnumerator WaitForResume()
    {
        while (Paused)
        {
            yield return null;
        }
    }
}

/*
 * Counts nested pauses per component and offers coroutines and waits that stop advancing while
 * paused. Pause and Resume must be balanced: OnPaused fires on the first Pause, OnResumed fires
 * when the count returns to zero, and an extra Resume throws. The static PauseAll and
 * GlobalTimeScale apply to every instance alongside its own TimeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Usually you would want to use the higher level PausableBehaviour because it
/// provides an Update that is optionally given a regular or time-scaled delta based 
/// upon how you've instructed the Pause Resume methods to perform.
/// </summary>
public class PausableCoroutineBehaviour : BehaviourExt
{
    public static bool PauseAll;
    public static float GlobalTimeScale = 1f;
    public float TimeScale = 1f;

    private int pauseCount;

    public bool Paused
    {
        get
        {
            return pauseCount > 0;
        }
    }
    
    public bool Stopped
    {
        get; 
        set;
    }
    
    protected float deltaTime
    {
        get
        {
            // Scaled by both time scales and clamped at 0, so a negative product freezes time;
            // e.g. 0.016 s with TimeScale 2 and global 0.5 stays 0.016.
            return Paused ? 0f : Time.deltaTime*Mathf.Max(0f, TimeScale*GlobalTimeScale);
        }
    }

    public void Pause()
    {
        if (!Paused)
        {
            OnPaused();
        }

        pauseCount++;
    }

    public void Resume()
    {
        bool wasPaused = this.Paused;
        pauseCount--;

        if (wasPaused && !Paused)
        {
            OnResumed();
        }

        if (pauseCount < 0)
        {
            pauseCount = 0;
            // The count is reset to 0 before throwing, so later calls start balanced.
            throw new Exception("PauseException");
        }
    }

    public Coroutine StartPausableCoroutine(IEnumerator coroutine)
    {
        return StartCoroutine(PausableCoroutine(coroutine));
    }

    public Coroutine WaitForSeconds(float seconds)
    {
        return StartPausableCoroutine(DoWaitForSeconds(seconds));   
    }

    protected Coroutine WaitForSeconds(float seconds, Func<bool> breakOut)
    {
        return StartCoroutine(DoWaitForSeconds(seconds, breakOut));
    }

    /// <summary>
    /// Counts unscaled frame time and ends early once breakOut returns true; it is started with
    /// plain StartCoroutine, so it keeps running while paused.
    /// </summary>
    private static IEnumerator DoWaitForSeconds(float seconds, Func<bool> breakOut)
    {
        while (seconds > 0)
        {
            seconds -= Time.deltaTime;

            if (breakOut())
            {
                break;
            }

            yield return null;
        }
    }

    protected virtual void OnPaused()
    {
    }

    protected virtual void OnResumed()
    {
    }

    /// <summary>
    /// Uses the pause-aware deltaTime, so paused frames add no progress.
    /// </summary>
    protected virtual IEnumerator DoWaitForSeconds(float seconds)
    {
        while (seconds > 0)
        {
            seconds -= deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Advances the wrapped coroutine one step per unpaused frame and holds it while this instance
    /// or PauseAll is paused; setting Stopped ends it on a later frame.
    /// </summary>
    private IEnumerator PausableCoroutine(IEnumerator coroutine)
    {
        while (!Stopped)
        {
            while (Paused || PauseAll)
            {
                if (Stopped)
                {
                    yield break;
                }

                yield return null;
            }
            
            if (coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            else
            {
                break;
            }
        }
    }
}

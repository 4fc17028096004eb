/*
 * Holds a countdown and a mystery label, hides both on start, enable and disable, and passes show
 * and hide calls through to them. Neither helper is a component, so this class's Update ticks both
 * each frame after the base update; without it their scale and fade animations would never
 * advance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CenteredTextLabel : PausableSingleton<CenteredTextLabel>
{
    [SerializeField]
    private CountdownLabel countdown;
    [SerializeField]
    private ShowMysterLabel mystery;

    public void Reset()
    {
        countdown.Reset(this);
        mystery.Reset(this);
    }

    public void Start()
    {
        countdown.Hide();
        mystery.Hide();
    }

    public void OnEnable()
    {
        countdown.Hide();
        mystery.Hide();
    }

    public void OnDisable()
    {
        countdown.Hide();
        mystery.Hide();
    }

    /// <summary>
    /// The mystery coroutine runs on this component, and this enumerator finishes only when that
    /// coroutine does.
    /// </summary>
    public IEnumerator ShowMystery(string label)
    {
        yield return StartCoroutine(mystery.Show(label));
    }

    public void HideMystery()
    {
        mystery.Hide();
    }

    public IEnumerator ShowCountdown()
    {
        // Returns the countdown's enumerator without starting it, so the caller has to run it as a
        // coroutine for the wait to happen.
        return countdown.Show();
    }

    public void HideCountdown()
    {
        countdown.Hide();
    }

    protected override void Update()
    {
        base.Update();
        countdown.Update();
        mystery.Update();
    }
    
}

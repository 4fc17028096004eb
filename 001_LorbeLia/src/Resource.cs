/*
 * Tracks an integer through two views: Value, the actual amount, and Apparent, the amount shown.
 * Each view raises its own event on every set, even when the number is unchanged, and the
 * immediate flag reaches only ApparentChanged listeners.
 */
using System;
using UnityEngine;

public class Resource
{
    public int Value { get; private set; }

    public int Apparent { get; private set; }

    public event Action<int> Changed;

    public event Action<int, bool> ApparentChanged;

    public event Action<int> ChangedDelta;

    public void UpdateValue(int value)
    {
        Value = value;
        FireChanged(Value);
    }

    public void UpdateApparent(int value, bool immediate = false)
    {
        Apparent = value;
        FireApparentChanged(Apparent, immediate);
    }

    public void UpdateValueAndApparentImmediate(int value)
    {
	    UpdateValueAndApparent(value, true);
    }

    /// <summary>
    /// Sets both views to the same number. The delta variant below instead shifts each view by
    /// delta from its own current value.
    /// </summary>
    public void UpdateValueAndApparent(int value, bool immediate = false)
    {
        UpdateValue(value);
        UpdateApparent(value, immediate);
    }

    /// <summary>
    /// With Value 10, Apparent 8 and delta 5, Value becomes 15 and Apparent becomes 13, so any
    /// existing gap between the two is kept.
    /// </summary>
    public void UpdateValueAndApparentDelta(int delta, bool immediate = false)
    {
        UpdateValueDelta(delta);
        UpdateApparentValueDelta(delta, immediate);
    }

    public void UpdateValueAndApparentImmediateDelta(int delta)
    {
        UpdateValueAndApparentDelta(delta, true);
    }




    public void UpdateValueDelta(int delta)
    {
        // Changed fires with the new total before ChangedDelta fires with the delta. For example,
        // Value 10 and delta -3 give Changed(7), then ChangedDelta(-3).
        UpdateValue(Value + delta);

        if (ChangedDelta != null)
            ChangedDelta(delta);
    }

    public void UpdateApparentValueDelta(int delta, bool immediate)
    {
        UpdateApparent(Apparent + delta, immediate);
    }
    private void FireApparentChanged(int food, bool immediate)
    {
        if (ApparentChanged != null)
        {
            ApparentChanged(food, immediate);
        }
    }
    private void FireChanged(int food)
    {
        if (Changed != null)
        {
            Changed(food);
        }
    }
}

/*
 * Formats a TimeSpan label and shows negative spans as zeros unless allowNegative is set.
 */
using System;
using UnityEngine;
using LorbeLia;

[Serializable]
public class TimeSpanLabel : ValueLabel<TimeSpan>
{
    [SerializeField]
    private bool allowNegative;

    public void Start()
    {
        UpdateLayout();
    }

    public override void Reset()
    {
        base.Reset();
        Format = "{2:00}:{3:00}";
    }

    protected override string CreateFormat()
    {
        if (!allowNegative)
        {
            if (Value.TotalMilliseconds < 0)
            {
                return string.Format(Format, 0, 0, 0, 0, 0);
            }
        }

        // The arguments run days, hours, minutes, seconds, milliseconds, so the default format
        // shows 1h 5m 7s as 05:07.
        return string.Format(Format, Value.Days, Value.Hours, Value.Minutes, Value.Seconds, Value.Milliseconds);
    }
}

/*
 * Serializable hours, minutes and seconds whose fields start at -1 to mark them unset. IsValid
 * needs at least one positive part, and TimeSpan builds a duration from all three.
 */
using System;

using UnityEngine;

[Serializable]
public class TimeLimit
{
    [SerializeField]
    private int hours = -1;

    [SerializeField]
    private int minutes = -1;

    [SerializeField]
    private int seconds = -1;

    public TimeLimit()
    {
    }

    public int Hours
    {
        get { return hours; }
        set { hours = value; }
    }

    public int Minutes
    {
        get { return minutes; }
        set { minutes = value; }
    }

    public int Seconds
    {
        get { return seconds; }
        set { seconds = value; }
    }

    public bool IsValid
    {
        get
        {
            return Hours > 0 || Minutes > 0 || Seconds > 0;
        }
    }

    public TimeSpan TimeSpan
    {
        get
        {
            // Unset parts count as -1 here: 1 hour with the others unset gives 1 h - 1 min - 1 s,
            // which is 00:58:59.
            return new TimeSpan(Hours, Minutes, Seconds);
        }
    }
}

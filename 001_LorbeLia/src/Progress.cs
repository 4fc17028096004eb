/*
 * Pairs a completion flag with a fraction; Empty is not done at 0, and Full is done at 1.0.
 */
using UnityEngine;

public struct Progress
{
    public static readonly Progress Empty = new Progress();
    public static readonly Progress Full = new Progress {Done = true, Percent = 1.0f};

    public bool Done;
    public float Percent;

    public override string ToString()
    {
        return Percent.ToString();
    }
}

/*
 * Gives the screen's width-to-height ratio; 1024x768 yields 1.333, just under the 1.335 wide
 * threshold.
 */
using UnityEngine;

public static class ScreenHelper {
    public const float WideScreenRatio = 1.335f;

    public static float AspectRatio {
        get { return (float)Screen.width / Screen.height; }
    }

    public static bool IsWideScreen {
        get { return AspectRatio >= WideScreenRatio; }
    }
}

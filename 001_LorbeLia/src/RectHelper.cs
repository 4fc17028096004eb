using UnityEngine;

/// <summary>
/// Tests a line (a Range from Start to End) against a rect.
/// </summary>
public static class RectHelper
{
    public static bool IntersectsWith(this Rect rect, Rect other)
    {
        return rect.xMin < other.xMax && other.xMin < rect.xMax && rect.yMin < other.yMax && other.yMin < rect.yMax;
    }

    public static bool Linecast(Rect rect, Range line)
    {
        Vector2 point;
        return Linecast(rect, line, out point);
    }

    /// <summary>
    /// True when the line touches the rect; point is where it first does, going from Start to End
    /// (Start itself when it lies inside). On a miss point is End, so the line is left whole.
    /// </summary>
    public static bool Linecast(Rect rect, Range line, out Vector2 point)
    {
        Vector2 delta = line.End - line.Start;
        float enter = 0f;
        float exit = 1f;
        if (Clip(-delta.x, line.Start.x - rect.x, ref enter, ref exit)
            && Clip(delta.x, rect.x + rect.width - line.Start.x, ref enter, ref exit)
            && Clip(-delta.y, line.Start.y - rect.y, ref enter, ref exit)
            && Clip(delta.y, rect.y + rect.height - line.Start.y, ref enter, ref exit))
        {
            point = line.Start + delta * enter;
            return true;
        }
        point = line.End;
        return false;
    }

    /// <summary>
    /// Narrows the part [enter, exit] of the line that lies on the inner side of one edge, where
    /// the line moves p outwards across the edge and Start lies q inside it; false when nothing is
    /// left.
    /// </summary>
    private static bool Clip(float p, float q, ref float enter, ref float exit)
    {
        if (p == 0f)
        {
            return q >= 0f;
        }
        float t = q / p;
        if (p < 0f)
        {
            enter = Mathf.Max(enter, t);
        }
        else
        {
            exit = Mathf.Min(exit, t);
        }
        return enter <= exit;
    }
}

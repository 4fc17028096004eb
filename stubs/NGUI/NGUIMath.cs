// Stand-in for the UI library: bounds of widgets and the rectangle arithmetic that scroll views and panels use.
using UnityEngine;

public static class NGUIMath
{
	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans, false);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
	{
		return CalculateRelativeWidgetBounds(trans, trans, considerInactive);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		return CalculateRelativeWidgetBounds(relativeTo, content, false);
	}

	/// <summary>The bounds of every widget under content, in relativeTo's space; zero when there is none.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		var points = new System.Collections.Generic.List<Vector3>();
		if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 corner in w.worldCorners) points.Add(relativeTo.InverseTransformPoint(corner));
		}
		return BoundsOf(points);
	}

	/// <summary>The smallest box holding the points; a zero box at the origin when there is none.</summary>
	internal static Bounds BoundsOf(System.Collections.Generic.IList<Vector3> points)
	{
		if (points.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = points[0], max = points[0];
		foreach (Vector3 p in points)
		{
			min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
			max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}

	/// <summary>
	/// The offset that brings the rectangle (minRect..maxRect) inside the area, or, when it is larger than the
	/// area, makes it cover the area.
	/// </summary>
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x),
			Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	private static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		bool fits = max - min <= areaMax - areaMin;
		if (fits ? min < areaMin : min > areaMin) return areaMin - min;
		if (fits ? max > areaMax : max < areaMax) return areaMax - max;
		return 0f;
	}

	/// <summary>A spring's step from 'from' towards 'to': the gap shrinks by the factor e^(-strength * deltaTime).</summary>
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return from + (to - from) * (1f - (float)System.Math.Exp(-strength * deltaTime));
	}

	/// <summary>Real seconds since the stamp (which moves to now); time scale does not slow them.</summary>
	internal static float UnscaledDelta(ref float stamp)
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Max(0f, now - stamp);
		stamp = now;
		return delta;
	}
}

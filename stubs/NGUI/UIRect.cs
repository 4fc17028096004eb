// Stand-in for the UI library: the base of widgets and panels, with the four anchors.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint() { }

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public enum AnchorUpdate
	{
		OnEnable,
		OnUpdate,
		OnStart,
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint(1f);
	public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

	public abstract float alpha { get; set; }

	/// <summary>The four corners of the rectangle in world space: bottom left, top left, top right, bottom right.</summary>
	internal abstract Vector3[] worldCorners { get; }

	protected virtual void OnEnable()
	{
		if (updateAnchors == AnchorUpdate.OnEnable) UpdateAnchors();
	}

	protected virtual void Start()
	{
		UpdateAnchors();
	}

	protected virtual void Update()
	{
		if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
	}

	/// <summary>Moves and sizes the rectangle to follow its anchor targets.</summary>
	public void UpdateAnchors()
	{
		if (leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null)
			OnAnchor();
	}

	public void ResetAndUpdateAnchors()
	{
		UpdateAnchors();
	}

	protected virtual void OnAnchor() { }

	/// <summary>The side of an anchor target along one axis, in the space of the given parent (null: world).</summary>
	protected static float GetSide(AnchorPoint anchor, Transform parent, bool horizontal)
	{
		Vector3[] corners = WorldCorners(anchor.target);
		float min = float.MaxValue, max = float.MinValue;
		foreach (var c in corners)
		{
			Vector3 p = parent != null ? parent.InverseTransformPoint(c) : c;
			float v = horizontal ? p.x : p.y;
			min = Mathf.Min(min, v);
			max = Mathf.Max(max, v);
		}
		return Mathf.Lerp(min, max, anchor.relative) + anchor.absolute;
	}

	/// <summary>World corners of an anchor target: a rect, the view of a camera, or else the point it stands at.</summary>
	private static Vector3[] WorldCorners(Transform target)
	{
		var rect = target.GetComponent<UIRect>();
		if (rect != null) return rect.worldCorners;
		var cam = target.GetComponent<Camera>();
		Vector3 pos = target.position;
		if (cam != null)
		{
			float h = cam.orthographic ? cam.orthographicSize : 1f;
			float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
			return new[] { pos + new Vector3(-w, -h), pos + new Vector3(-w, h), pos + new Vector3(w, h), pos + new Vector3(w, -h) };
		}
		return new[] { pos, pos, pos, pos };
	}
}

// Stand-in for the UI library: a panel that groups widgets and may clip them to a region; draws nothing.
using UnityEngine;

public class UIPanel : UIRect
{
	public delegate void OnGeometryUpdated();

	/// <summary>Called after the panel's geometry changed (here: on its first frame and when its clip region changes).</summary>
	public OnGeometryUpdated onGeometryUpdated;

	[SerializeField] private float mAlpha = 1f;
	[SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
	[SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
	[SerializeField] private Vector2 mClipOffset = Vector2.zero;
	private bool mGeometryKnown;
	private Vector4 mLastRegion;

	public Transform cachedTransform { get { return transform; } }

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public UIDrawCall.Clipping clipping
	{
		get { return mClipping; }
		set { mClipping = value; }
	}

	/// <summary>Centre (x, y) and size (z, w) of the clip region, before the clip offset.</summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRange; }
		set { mClipRange = value; }
	}

	/// <summary>Moves with the content when a scroll view drags the panel, so the region stays in place.</summary>
	internal Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>The clip region with its offset; an unclipped panel covers the whole screen in the root's units.</summary>
	public Vector4 finalClipRegion
	{
		get
		{
			if (mClipping == UIDrawCall.Clipping.None)
			{
				UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
				float adjust = root != null ? root.pixelSizeAdjustment : 1f;
				return new Vector4(0f, 0f, Screen.width * adjust, Screen.height * adjust);
			}
			return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, mClipRange.z, mClipRange.w);
		}
	}

	internal override Vector3[] worldCorners
	{
		get
		{
			Vector4 r = finalClipRegion;
			float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
			return new[] { transform.TransformPoint(new Vector3(x0, y0)), transform.TransformPoint(new Vector3(x0, y1)),
				transform.TransformPoint(new Vector3(x1, y1)), transform.TransformPoint(new Vector3(x1, y0)) };
		}
	}

	protected virtual void LateUpdate()
	{
		Vector4 region = finalClipRegion;
		if (mGeometryKnown && mLastRegion.x == region.x && mLastRegion.y == region.y && mLastRegion.z == region.z && mLastRegion.w == region.w) return;
		mGeometryKnown = true;
		mLastRegion = region;
		if (onGeometryUpdated != null) onGeometryUpdated();
	}

	/// <summary>Moves target so that its widgets lie within the clip region (or cover it when they are larger).</summary>
	public void ConstrainTargetToBounds(Transform target, bool immediate)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
		Vector4 r = finalClipRegion;
		Vector2 offset = NGUIMath.ConstrainRect(bounds.min, bounds.max,
			new Vector2(r.x - r.z * 0.5f, r.y - r.w * 0.5f), new Vector2(r.x + r.z * 0.5f, r.y + r.w * 0.5f));
		if (offset.sqrMagnitude <= 0f) return;
		Vector3 from = transform.TransformPoint(Vector3.zero), to = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
		if (target.parent != null) { from = target.parent.InverseTransformPoint(from); to = target.parent.InverseTransformPoint(to); }
		Vector3 pos = target.localPosition + (to - from);
		if (immediate) target.localPosition = pos;
		else SpringPosition.Begin(target.gameObject, pos, 13f);
	}
}

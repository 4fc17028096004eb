// Stand-in for the UI library: a rectangle with a size, a colour and a depth; draws nothing.
using UnityEngine;

public class UIWidget : UIRect
{
	[SerializeField] private Color mColor = Color.white;
	[SerializeField] private int mWidth = 100;
	[SerializeField] private int mHeight = 100;

	public UIDrawCall drawCall;

	public Color color
	{
		get { return mColor; }
		set { if (mColor != value) { mColor = value; MarkAsChanged(); } }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(0, value); MarkAsChanged(); }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(0, value); MarkAsChanged(); }
	}

	public virtual void MarkAsChanged() { }

	/// <summary>Corners in the widget's own space; the widget is centred on its transform.</summary>
	private Vector3[] LocalCorners()
	{
		float x = mWidth * 0.5f, y = mHeight * 0.5f;
		return new[] { new Vector3(-x, -y), new Vector3(-x, y), new Vector3(x, y), new Vector3(x, -y) };
	}

	internal override Vector3[] worldCorners
	{
		get
		{
			var corners = LocalCorners();
			for (int i = 0; i < 4; i++) corners[i] = transform.TransformPoint(corners[i]);
			return corners;
		}
	}

	/// <summary>The widget's bounds in the space of relativeParent (its own space when null).</summary>
	public Bounds CalculateBounds(Transform relativeParent)
	{
		var corners = LocalCorners();
		if (relativeParent != null)
			for (int i = 0; i < 4; i++) corners[i] = relativeParent.InverseTransformPoint(transform.TransformPoint(corners[i]));
		return NGUIMath.BoundsOf(corners);
	}

	protected override void OnAnchor()
	{
		Transform parent = transform.parent;
		Vector3 pos = transform.localPosition;
		Vector3 scale = transform.localScale;
		AnchorAxis(leftAnchor, rightAnchor, parent, true, ref pos.x, scale.x, ref mWidth);
		AnchorAxis(bottomAnchor, topAnchor, parent, false, ref pos.y, scale.y, ref mHeight);
		transform.localPosition = pos;
		MarkAsChanged();
	}

	/// <summary>Both sides anchored: the widget spans them (a shared point keeps the size); one side: it moves along.</summary>
	private static void AnchorAxis(AnchorPoint low, AnchorPoint high, Transform parent, bool horizontal, ref float centre, float scale, ref int size)
	{
		float half = size * scale * 0.5f;
		if (low.target != null && high.target != null)
		{
			float a = GetSide(low, parent, horizontal), b = GetSide(high, parent, horizontal);
			if (Mathf.Approximately(a, b)) { centre = a; return; }
			centre = (a + b) * 0.5f;
			if (scale != 0f) size = Mathf.Max(0, Mathf.RoundToInt((b - a) / scale));
		}
		else if (low.target != null) centre = GetSide(low, parent, horizontal) + half;
		else if (high.target != null) centre = GetSide(high, parent, horizontal) - half;
	}
}

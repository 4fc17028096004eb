/*
 * Stacks a list of child objects one after another, left to right or top to bottom. Each item is
 * spaced by its measured widget size plus a shared padding and its own padding. Start lays the
 * items out once without animation and then disables the component. Setting repositionNow
 * re-enables it, so Update runs one more layout on the next frame and switches it off again. Reset
 * rebuilds the item list from the current children.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FlowItem
{
	public GameObject gameObject;
	public float padding;
		
	public Transform transform
	{
		// Both accessors return null or zero when no object is assigned.
		get { return (gameObject != null) ? gameObject.transform : null; }
	}
		
	public Vector3 localPosition
	{
		get { return (transform != null) ? transform.localPosition : Vector3.zero; }
	}
}

[AddComponentMenu("UI Flow")]
public class UIFlow : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement;
	public bool hideInactive = true;
	public float startPosition = 0f;
	public float padding = 0f;
	public bool animateSmoothly = false;
	public bool centered = false;
	public bool keepWithinPanel = false;

	[SerializeField] private List<FlowItem> items;

	public delegate void OnReposition ();
	public OnReposition onReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	protected bool mReposition = false;
	protected UIPanel mPanel;
	protected bool mInitDone = false;

	public void Reset()
	{
		Transform transform = base.transform;

		items = new List<FlowItem>();

		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);

			if (t)
			{
				// With hideInactive set, inactive children are left out of the list entirely.
				if (!hideInactive || NGUITools.GetActive(t.gameObject))
				{
					items.Add(new FlowItem() {gameObject = t.gameObject});
				}
			}
		}
	}

	protected virtual void Init()
	{
		mInitDone = true;
		mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
	}

	protected virtual void Start ()
	{
		if (!mInitDone) Init();

		bool smooth = animateSmoothly;
		// Forces the first layout to snap into place, then restores the setting.
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	[ContextMenu("Execute")]
	public virtual void Reposition()
	{
		// Before Init has run during play, an active flow only flags the request; the layout is
		// done later.
		if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
		{
			mReposition = true;
			return;
		}

		if (!mInitDone) Init();
		mReposition = false;

		Vector3 pos = new Vector3();

		if (arrangement == Arrangement.Horizontal)
		{
			pos.x += startPosition;
		}
		else
		{
			pos.y += startPosition;
		}

		for (int i = 0, imax = items.Count; i < imax; ++i)
		{
			FlowItem item = items[i];

			if (!NGUITools.GetActive(item.gameObject) && hideInactive) continue;

			Transform t = item.transform;
			Vector3 v = pos;

			if (animateSmoothly && Application.isPlaying)
			{
				SpringPosition.Begin(item.gameObject, v, 15f).updateScrollView = true;
			}
			else
			{
				t.localPosition = v;
			}

			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t, false);

			//get the next item to add to the flow at the correct position
			if (arrangement == Arrangement.Horizontal)
			{
				// With startPosition 10, padding 5 and widths 100 and 50, the items land at x 10
				// and 115. Vertical flows step y downward instead.
				pos.x += b.size.x + padding + item.padding;
			}
			else
			{
				pos.y -= b.size.y + padding + item.padding;
			}
		}

		if (keepWithinPanel && mPanel != null)
			mPanel.ConstrainTargetToBounds(transform, true);

		if (onReposition != null) onReposition();
	}
}

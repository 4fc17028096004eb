/*
 * Scales this widget group uniformly so its bounds fit within a fraction of the screen. It
 * recomputes on enable, at Start, and whenever the layout singleton reports a change.
 */
using UnityEngine;

public class ScreenRelativeScaling : MonoBehaviour
{
	private Vector3 lastExtent;

	public float relativeHeight = 1f;

	public float relativeWidth = 1f;

	private void OnEnable()
	{
		if (Singleton<Layout>.HasInstance())
		{
			Singleton<Layout>.Instance.LayoutChanged += this.UpdateLayout;
		}
		this.UpdateLayout();
	}

	private void OnDisable()
	{
		if (Singleton<Layout>.HasInstance())
		{
			Singleton<Layout>.Instance.LayoutChanged -= this.UpdateLayout;
		}
	}

	private void Start()
	{
		this.UpdateLayout();
	}

	public void UpdateLayout()
	{
		if (base.gameObject.activeInHierarchy)
		{
			float availableHeight = (float)Screen.height * this.relativeHeight;
			float availableWidth = (float)Screen.width * this.relativeWidth;
			Vector3 extents = NGUIMath.CalculateRelativeWidgetBounds(base.gameObject.transform).extents;
			// Scaling is skipped when the bounds match the last ones seen or are zero on either
			// axis, which also avoids dividing by zero.
			if (extents != this.lastExtent && extents.x != 0f && extents.y != 0f)
			{
				this.lastExtent = extents;
				if (extents.x != 0f && extents.y != 0f)
				{
					// The smaller ratio wins. For a 1000 by 500 area and bounds of 200 by 50, the
					// ratios are 5 and 10, so the scale is 5.
					float scale = Mathf.Min(availableWidth / (extents.x * 2f), availableHeight / (extents.y * 2f));
					base.gameObject.transform.localScale = new Vector3(scale, scale, 1f);
				}
			}
		}
	}
}

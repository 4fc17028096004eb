// Stand-in for the UI library: sizes the widget on its object to wrap the widgets under targetRoot, plus padding.
using UnityEngine;

public class EnvelopContent : MonoBehaviour
{
	public Transform targetRoot;
	public int padLeft;
	public int padRight;
	public int padBottom;
	public int padTop;

	protected virtual void Start()
	{
		UpdateAnchors();
	}

	public void UpdateAnchors()
	{
		var widget = GetComponent<UIWidget>();
		if (widget == null || targetRoot == null) return;
		Transform parent = transform.parent;
		Bounds b = parent != null ? NGUIMath.CalculateRelativeWidgetBounds(parent, targetRoot) : NGUIMath.CalculateRelativeWidgetBounds(targetRoot);
		float x0 = b.min.x - padLeft, x1 = b.max.x + padRight, y0 = b.min.y - padBottom, y1 = b.max.y + padTop;
		transform.localPosition = new Vector3((x0 + x1) * 0.5f, (y0 + y1) * 0.5f, transform.localPosition.z);
		widget.width = Mathf.RoundToInt(x1 - x0);
		widget.height = Mathf.RoundToInt(y1 - y0);
	}
}

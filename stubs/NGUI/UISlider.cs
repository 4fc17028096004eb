// Stand-in for the UI library: a progress bar that the player taps or drags; the value follows the pointer.
using UnityEngine;

public class UISlider : UIProgressBar
{
	protected virtual void OnPress(bool pressed)
	{
		if (pressed) ValueAtPointer();
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		ValueAtPointer();
	}

	/// <summary>The value is where the pointer is along the foreground widget: 0 at its left edge, 1 at its right.</summary>
	private void ValueAtPointer()
	{
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		if (!enabled || UICamera.currentTouch == null || cam == null || foregroundWidget == null || foregroundWidget.width == 0) return;
		Vector3 local = foregroundWidget.transform.InverseTransformPoint(cam.ScreenToWorldPoint(UICamera.currentTouch.pos));
		value = local.x / foregroundWidget.width + 0.5f;
	}
}

// Stand-in for the UI library: a clipped panel whose content the player drags; there is no dragging here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public float momentumAmount = 35f;
	public Vector3 currentMomentum = Vector3.zero;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public OnDragNotification onDragFinished;

	private UIPanel mPanel;

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = GetComponent<UIPanel>(); return mPanel; }
	}

	/// <summary>Stops the content: no momentum and no spring left.</summary>
	public void ResetPosition()
	{
		currentMomentum = Vector3.zero;
		var spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
	}

	/// <summary>Sets the scroll bars to where the clip region stands within the content (0 at the left top, 1 at the right bottom).</summary>
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (panel == null || (horizontalScrollBar == null && verticalScrollBar == null)) return;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform);
		Vector4 clip = panel.finalClipRegion;
		if (horizontalScrollBar != null)
			horizontalScrollBar.value = Position(b.min.x, b.max.x, clip.x - clip.z * 0.5f, clip.x + clip.z * 0.5f);
		if (verticalScrollBar != null)
			verticalScrollBar.value = 1f - Position(b.min.y, b.max.y, clip.y - clip.w * 0.5f, clip.y + clip.w * 0.5f);
	}

	private static float Position(float min, float max, float viewMin, float viewMax)
	{
		float room = (max - min) - (viewMax - viewMin);
		return room > 0f ? Mathf.Clamp01((viewMin - min) / room) : 0f;
	}
}

// Stand-in for the UI library: the camera that hands input to the interface; clicks and drags arrive through Click and Drag.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum EventType
	{
		World_3D,
		UI_3D,
		World_2D,
		UI_2D,
	}

	/// <summary>The state of the mouse or a finger while an event is handed on.</summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public EventType eventType = EventType.UI_3D;
	public float mouseDragThreshold = 4f;
	public float mouseClickThreshold = 10f;
	public float touchDragThreshold = 40f;
	public float touchClickThreshold = 40f;

	/// <summary>-1 for the left mouse button, else the finger's id.</summary>
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;

	/// <summary>
	/// Clicks the object as a tap on it does: the mouse moves over it, and the object, or, when it has no collider, the nearest
	/// parent with one (the collider a ray through that point meets), gets OnPress(true), OnPress(false) and OnClick.
	/// </summary>
	public static void Click(GameObject go)
	{
		Drag(go, Vector2.zero);
	}

	/// <summary>
	/// Presses the object as Click does, moves the pointer by delta screen pixels (OnDrag(delta)) and lets go; a press that
	/// does not move is a tap, and the object gets OnClick too.
	/// </summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		if (go == null) return;
		Vector2 pos = ScreenPosition(go);
		Input.mousePosition = pos;
		Collider collider = NGUITools.FindInParents<Collider>(go);
		GameObject target = collider != null ? collider.gameObject : go;
		Send(target, "OnPress", true, pos);
		if (delta != Vector2.zero)
		{
			pos += delta;
			Input.mousePosition = pos;
			Send(target, "OnDrag", delta, pos);
		}
		Send(target, "OnPress", false, pos);
		if (delta == Vector2.zero) Send(target, "OnClick", null, pos);
	}

	private static void Send(GameObject go, string message, object value, Vector2 pos)
	{
		currentTouchID = -1;
		currentTouch = new MouseOrTouch { pos = pos };
		try
		{
			if (value == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
		finally
		{
			currentTouch = null;
		}
	}

	/// <summary>Where the object is on the screen, seen by the camera that draws its layer.</summary>
	private static Vector2 ScreenPosition(GameObject go)
	{
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null) return Vector2.zero;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}
}

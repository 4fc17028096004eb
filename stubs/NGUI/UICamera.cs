// Stand-in for the UI library: the camera that hands input to the interface; clicks arrive through Click.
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
		if (go == null) return;
		Input.mousePosition = ScreenPosition(go);
		GameObject target = go;
		for (Transform t = go.transform; t != null && go.GetComponent<Collider>() == null; t = t.parent)
			if (t.GetComponent<Collider>() != null) { target = t.gameObject; break; }
		Send(target, "OnPress", true, go);
		Send(target, "OnPress", false, go);
		Send(target, "OnClick", null, go);
	}

	private static void Send(GameObject go, string message, object value, GameObject over = null)
	{
		var touch = new MouseOrTouch { pos = ScreenPosition(over ?? go) };
		currentTouchID = -1;
		currentTouch = touch;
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

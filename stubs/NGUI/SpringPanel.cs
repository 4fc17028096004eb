// Stand-in for the UI library: moves a panel towards a target position like a spring, keeping its clip region in place.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private UIPanel mPanel;
	private float mRealTime;

	protected virtual void OnEnable()
	{
		mRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>Starts (or retargets) the spring on the object.</summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, NGUIMath.UnscaledDelta(ref mRealTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		t.localPosition = after;
		if (mPanel != null)
		{
			Vector3 moved = after - before;
			mPanel.clipOffset -= new Vector2(moved.x, moved.y);
		}
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}

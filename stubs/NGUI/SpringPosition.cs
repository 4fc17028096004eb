// Stand-in for the UI library: moves an object towards a target local position like a spring.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool ignoreTimeScale;
	/// <summary>When set, the scroll view above the object updates its scroll bars as it moves.</summary>
	public bool updateScrollView;

	private float mRealTime;

	protected virtual void OnEnable()
	{
		mRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>Starts (or retargets) the spring on the object.</summary>
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		Transform t = transform;
		float real = NGUIMath.UnscaledDelta(ref mRealTime);
		float delta = ignoreTimeScale ? real : Time.deltaTime;
		Vector3 pos = NGUIMath.SpringLerp(t.localPosition, target, strength, delta);
		bool done = (pos - target).sqrMagnitude < 0.0001f;
		t.localPosition = done ? target : pos;
		if (updateScrollView)
		{
			var sv = NGUITools.FindInParents<UIScrollView>(gameObject);
			if (sv != null) sv.UpdateScrollbars(false);
		}
		if (done) enabled = false;
	}
}

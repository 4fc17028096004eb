// Stand-in for the UI library: the root of an interface, scaled so that its height in units is activeHeight.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		Flexible,
		Constrained,
		ConstrainedOnMobiles,
	}

	public Scaling scalingStyle = Scaling.Flexible;
	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
	public bool adjustByDPI;

	/// <summary>The height of the screen in the interface's units.</summary>
	public int activeHeight
	{
		get
		{
			if (scalingStyle != Scaling.Flexible) return manualHeight;
			int height = Mathf.Max(2, Screen.height);
			if (height < minimumHeight) return minimumHeight;
			if (height > maximumHeight) return maximumHeight;
			return height;
		}
	}

	/// <summary>Interface units per screen pixel.</summary>
	public float pixelSizeAdjustment
	{
		get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
	}

	protected virtual void Start()
	{
		UpdateScale();
	}

	protected virtual void Update()
	{
		UpdateScale();
	}

	/// <summary>An orthographic camera of size 1 then spans activeHeight units.</summary>
	private void UpdateScale()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}

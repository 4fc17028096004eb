// Stand-in for the UI library: a batch of widgets drawn together; nothing is drawn here.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping
	{
		None,
		SoftClip,
	}

	public int finalRenderQueue = 3000;
}

// Stand-in for the UI library: the older anchor script, which keeps its object at a side of a container or the camera's view.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public GameObject container;
}

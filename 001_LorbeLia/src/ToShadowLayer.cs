using UnityEngine;

public class ToShadowLayer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Moves the object to the depth used for shadows so it sorts behind units.
		TransformHelper.SetZ(transform, ZSorter.GetShadowZ());
	}	
}

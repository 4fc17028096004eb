/*
 * Holds a map transform and a pinch scale factor as inspector settings, plus a private pinching
 * flag whose setter writes only on change.
 */
using UnityEngine;

public class PinchZoomMap : MonoBehaviour
{
	#region Public Fields
	public Transform map;
	public float pinchScaleFactor = 0.04f;	
	#endregion
	
	#region Private Fields
	private bool pinching = false;
	private bool Pinching
	{
		get { return pinching; }
		set
		{
			if(pinching != value)
			{
				pinching = value;			
			}			
		}
		
	}
	#endregion

}

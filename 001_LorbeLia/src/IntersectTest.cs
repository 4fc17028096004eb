/*
 * Each frame builds a unit square centred on this object and moves Result to the point that
 * RectHelper.Linecast writes out for the Start–End line.
 */
using UnityEngine;

public class IntersectTest : MonoBehaviour
{
	public Transform Start;
	public Transform End;
	public Transform Result;
    
    private void Update()
    {
	    var testRect = new Rect(transform.position.x - 0.5f, transform.position.y - 0.5f, 1, 1);

	    var testLine = new Range(Start.transform.position, End.transform.position);

	    Vector2 intersection;
	    RectHelper.Linecast(testRect, testLine, out intersection);

	    Result.SetXY(intersection);
    }
}

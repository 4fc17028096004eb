/*
 * At start, centres a background on the main camera's view and scales it from the view's height
 * times BackgroundScale. The width comes from a 16:9 aspect ratio.
 */
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    private const float BackgroundAspectRatio = 1.7777778f;

    public float Duration;
    public Transform Background;
    public float BackgroundScale;

    public void Start()
    {
        Background.transform.SetXY( Camera.main.ViewportToWorldPoint( new Vector3( 0.5f, 0.5f ) ) );

        Vector3 topLeft = Camera.main.ViewportToWorldPoint( new Vector3( 0, 1, 1 ) );
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint( new Vector3( 1, 0, 1 ) );
        float scale = ( bottomRight.y - topLeft.y ) * BackgroundScale;
        float width = scale * BackgroundAspectRatio;
        // The height value goes into the z scale and the width into x, with y left at 1.
        Background.transform.localScale = new Vector3( width, 1f, scale );
    }
}

using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it possible for it to viewport cameras at the target even if they have different sizes.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    /// <summary>
    /// The source camera whose viewport rectangle will be used instead of this one.
    /// If no source camera is specified, it will default to the main camera.
    /// </summary>

    public Camera sourceCamera;

    /// <summary>
    /// The target anchor that will be used if the camera's viewport must be changed.
    /// </summary>

    public Transform topLeft;

    /// <summary>
    /// The target anchor that will be used if the camera's viewport must be changed.
    /// </summary>

    public Transform bottomRight;

    /// <summary>
    /// How the camera's viewport will be adjusted while maintaining the aspect ratio of the source camera.
    /// Using the full size ensures that the camera's viewport never falls outside the source rectangle, and may not use up all of it as a result.
    /// Using the half size ensures that the camera's viewport always stays within the source rectangle, and may fill the screen, but stick outside of it.
    /// </summary>

    public float fullSize = 1f;

    Camera mCam;

    /// <summary>
    /// Cache thyself.
    /// </summary>

    void Start()
    {
        // This falls back to the main camera only when none was assigned.
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    /// <summary>
    /// Ensure that the camera never goes outside of the specified rectangle.
    /// </summary>

    void LateUpdate()
    {
        // Both anchors are required; with either missing, the viewport and size are left
        // unchanged.
        if (topLeft != null && bottomRight != null)
        {
            // Calculate the world-space corners of the target rectangle
            Vector3 worldTL = sourceCamera.WorldToScreenPoint(topLeft.position);
            // Screen points are in pixels with y growing upward, so the bottom-right anchor gives
            // the bottom edge. topLeft must lie above and left of bottomRight, or width and height
            // come out negative.
            Vector3 worldBR = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Normalised to 0..1. On 1000x500 with TL (100,400) and BR (300,100), the rect is
            // (0.1, 0.2, 0.2, 0.6), and with fullSize 1 the orthographic size becomes 0.6.
            Rect r = new Rect(
                worldTL.x / Screen.width,
                worldBR.y / Screen.height,
                (worldBR.x - worldTL.x) / Screen.width,
                (worldTL.y - worldBR.y) / Screen.height);

            // Calculate the new orthographic size such that it conforms to the specified area
            float size = fullSize * r.height;

            // Change the camera's `rect` in order for WorldToScreenPoint function to return proper coordinates
            if (r != mCam.rect) mCam.rect = r;

            // And finally, change the orthographic size so that everything fits
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}

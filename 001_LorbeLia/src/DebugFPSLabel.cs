/*
 * Shows the average frame rate over each interval and the latest frame time. Frames are counted
 * every update, and the average is recomputed once the interval has passed. For example, 12 frames
 * in 0.2 s gives 60. Real time is used, so the time scale does not affect it.
 */
using UnityEngine;

public class DebugFPSLabel : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private float updateInterval = 0.2f;

    private int frames;
    private float lastInterval;
    private float fps;

    void Start()
    {
        lastInterval = Time.realtimeSinceStartup;
        frames = 0;
    }

    void Reset()
    {
        label = GetComponent<UILabel>();
    }

    void Update()
    {
        if (label == null)
        {
            return;
        }
        ++frames;
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            fps = frames / (timeNow - lastInterval);
            frames = 0;
            lastInterval = timeNow;
        }
        // The text is rebuilt every frame. The FPS value changes only once per interval, while the
        // frame time in milliseconds comes from the current frame.
        label.text = string.Format("FPS Average: {0:00.0} DeltaTime: {1:0}ms ", fps, Time.deltaTime * 1000f);
    }
}

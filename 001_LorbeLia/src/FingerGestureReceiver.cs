/*
 * Turns a press-and-drag into a compass direction and sends it by SendMessage to a target. OnPress
 * records where the press started. The swipe is reported from Update as soon as the drag passes a
 * minimum distance, or only on release when sendOnlyOnRelease is set. isSwiping limits each press
 * to at most one message.
 */
using UnityEngine;

public class FingerGestureReceiver : MonoBehaviour
{
    public string functionName = "OnFingerGesture";
    public GameObject target;
    public float minScreenPercent = 0.25f;
    public bool sendOnlyOnRelease;

    private Vector3 lastDownPos;
    private float minDistanceSq;
    private bool isSwiping;

    public Directions directions;

    public enum Directions
    {
        Eight,
        Four,
    }

    public enum CompassDir : int
    {
        E = 0,
        NE = 1,
        N = 2,
        NW = 3,
        W = 4,
        SW = 5,
        S = 6,
        SE = 7,
    }

    void Start()
    {
        // The threshold is a fraction of the shorter screen side, squared to compare with
        // sqrMagnitude; e.g. 1080 px × 0.25 = 270 px, stored as 72900. The screen size is read
        // only once.
        float minDim = Mathf.Min(Screen.width, Screen.height);
        float min = minDim*minScreenPercent;
        minDistanceSq = min*min;

        if (target == null)
        {
            target = gameObject;
        }
    }
    
    public void OnPress(bool down)
    {
        if (down)
        {
            lastDownPos = Input.mousePosition;
            isSwiping = true;
        }
        else if (isSwiping)
        {
            SendIfSwipe();
            isSwiping = false;
        }
    }

    /// <summary>
    /// Sends if swipe. Returns if it sent.
    /// </summary>
    /// <returns></returns>
    private bool SendIfSwipe()
    {
        Vector3 currPos = Input.mousePosition;
        Vector3 change = currPos - lastDownPos;
        float dSq = change.sqrMagnitude;

        if (dSq > minDistanceSq)
        {
            float angle = Mathf.Atan2(change.y, change.x);
            CompassDir compassDir = CompassDir.N;

            switch (directions)
            {
                case Directions.Eight:
                {
                    // Maps the angle (-π..π radians) to eighths of a turn, shifted by 8 so it is
                    // non-negative before the modulo; e.g. straight up, π/2, gives 2 + 8 = 10, and
                    // 10 % 8 = 2 = N, while straight left, π, gives 12 % 8 = 4 = W.
                    int idx = Mathf.RoundToInt((8f*angle/(2*Mathf.PI)) + 8f)%8;
                    compassDir = (CompassDir)idx;
                    break;
                }
                case Directions.Four:
                {
                    // Same in quarter turns, then doubled to land on E, N, W or S; e.g. -π/2 gives
                    // -1 + 4 = 3, and 3 × 2 = 6 = S.
                    int idx = (Mathf.RoundToInt((4f*angle/(2*Mathf.PI)) + 4f)%4)*2;
                    compassDir = (CompassDir)idx;
                    break;
                }
            }
            
            Send(compassDir);
            return true;
        }

        return false;
    }

    private void Update()
    {
        if (!sendOnlyOnRelease && isSwiping)
        {
            if (SendIfSwipe())
            {
                isSwiping = false;
            }
        }
    }

    private void Send(CompassDir compassDir)
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }

        // DontRequireReceiver lets the message go unhandled without an error.
        target.SendMessage(functionName, compassDir, SendMessageOptions.DontRequireReceiver);
    }
}

/*
 * Forwards press events on this collider-bearing widget to a FingerGestureReceiver, which is
 * assigned in the inspector or found among the parents at Start.
 */
using UnityEngine;

[RequireComponent(typeof (BoxCollider))]
public class FingerGesture : MonoBehaviour
{
    public FingerGestureReceiver fingerGestureReceiver;

    void Start()
    {
        if (fingerGestureReceiver == null)
        {
            fingerGestureReceiver = NGUITools.FindInParents<FingerGestureReceiver>(gameObject);

            if (fingerGestureReceiver == null)
            {
                Log.Error("GUI", ErrorCode.UIWidget, "FingerGestureReceiver not found in parents.", "FingerGestureReceiver", this);
            }
        }
    }
    
    // press is triggered by UICamera sending OnPress() call
    void OnPress(bool down)
    {
        // Logs on every press while no receiver is set; the receiver is not looked up again after
        // Start.
        if (fingerGestureReceiver)
        {
            fingerGestureReceiver.OnPress(down);
        }
        else
        {
            Log.ErrorNullRef("GUI", "FingerGestureReceiver", this);
        }
    }
}

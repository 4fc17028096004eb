/*
 * Holds a list of input-threshold presets and can copy one of them into a UICamera's mouse and
 * touch drag and click thresholds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICameraThreshold : MonoBehaviour
{
    [Serializable]
    public class IPhoneThreshold
    {
        public float MouseDragThreshold = 4.0f;
        public float MouseClickThreshold = 10.0f;
        public float TouchDragThreshold = 40.0f;
        public float TouchClickThreshold = 40.0f;
    }

    [SerializeField] private UICamera uiCamera;
    [SerializeField] private List<IPhoneThreshold> iPhoneThresholds;

    /// <summary>
    /// Called by the Unity editor when the component is added or reset; it picks up the UICamera
    /// from this object or its children.
    /// </summary>
    public void Reset()
    {
        uiCamera = GetComponentInChildren<UICamera>();
    }

    public void Start()
    {
    }

    private void SetThreshold(IPhoneThreshold threshold)
    {
        uiCamera.mouseDragThreshold = threshold.MouseDragThreshold;
        uiCamera.mouseClickThreshold = threshold.MouseClickThreshold;
        uiCamera.touchDragThreshold = threshold.TouchDragThreshold;
        uiCamera.touchClickThreshold = threshold.TouchClickThreshold;
    }
}

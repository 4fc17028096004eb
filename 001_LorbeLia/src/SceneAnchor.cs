/*
 * Stores a serializable copy of an NGUI widget's four anchors and its update mode. UpdateLayout
 * pushes the stored settings onto the widget, targeting the camera that renders its layer.
 * UpdateAnchors pulls the widget's current settings back into the copy.
 */
using System;
using UnityEngine;

[Serializable]
public class SceneAnchor
{
    public UIWidget widget;

    public UIRect.AnchorUpdate updateAnchors;

    public UIRect.AnchorPoint leftAnchor = new UIRect.AnchorPoint();
    /// <summary>
    /// Relative 1 places right and top on the far edge, and left and bottom default to 0, so the
    /// default anchors span the whole target.
    /// </summary>
    public UIRect.AnchorPoint rightAnchor = new UIRect.AnchorPoint(1f);
    public UIRect.AnchorPoint bottomAnchor = new UIRect.AnchorPoint();
    public UIRect.AnchorPoint topAnchor = new UIRect.AnchorPoint(1f);

    public void UpdateLayout()
    {
        if (widget != null)
        {
            Camera camera = NGUITools.FindCameraForLayer(widget.gameObject.layer);

            // With no camera for the layer the anchor points are not retargeted, but the update
            // mode is still copied and the anchors are reset.
            if (camera != null)
            {
                Transform cameraTransform = camera.transform;
                UpdateLayout(widget.leftAnchor, leftAnchor, cameraTransform);
                UpdateLayout(widget.rightAnchor, rightAnchor, cameraTransform);
                UpdateLayout(widget.bottomAnchor, bottomAnchor, cameraTransform);
                UpdateLayout(widget.topAnchor, topAnchor, cameraTransform);
            }


            widget.updateAnchors = updateAnchors;
            widget.ResetAndUpdateAnchors();
        }
    }

    private void UpdateLayout(UIRect.AnchorPoint widgetAnchor, UIRect.AnchorPoint anchor, Transform target)
    {
        widgetAnchor.target = target;
        widgetAnchor.absolute = anchor.absolute;
        widgetAnchor.relative = anchor.relative;
    }

    public void UpdateAnchors()
    {
        if (widget != null)
        {
            // Here the stored copy is the receiving argument. It takes the widget's offsets and a
            // null target, because UpdateLayout supplies the target again from the camera.
            UpdateLayout(leftAnchor, widget.leftAnchor, null);
            UpdateLayout(rightAnchor, widget.rightAnchor, null);
            UpdateLayout(bottomAnchor, widget.bottomAnchor, null);
            UpdateLayout(topAnchor, widget.topAnchor, null);

            updateAnchors = widget.updateAnchors;
        }
    }
}

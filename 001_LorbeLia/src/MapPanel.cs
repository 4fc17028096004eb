/*
 * Shows and hides the map GUI and forwards world input from the map to CampaignMapPanel and
 * MapCamera. ShowGUI and HideGUI play the same tweens forward or backward, while ToggleGUI
 * switches the listed objects on or off; only ToggleGUI or the setter changes IsGUIShowing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles clicking on the map and states for the map GUI.
/// </summary>
public class MapPanel : Singleton<MapPanel>
{
    [SerializeField]
    List<GameObject> guiGameObjects;

    [SerializeField]
    List<TweenPosition> guiTweens;

    Camera uiCamera;

    [System.NonSerialized]
    bool isGUIShowing = true;
    public bool IsGUIShowing { get { return isGUIShowing; } set { isGUIShowing = value; } }

    public void Start()
    {
        // The UI camera is found by this object's layer, and UpdateButtonPosition needs it, so
        // that method must run after Start.
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    public void HideGUI(bool instant = false)
    {
        for (int i = 0; i < guiTweens.Count; i++)
        {
            var tween = guiTweens[i];
            tween.PlayReverse();
        }

    }

    public void ShowGUI()
    {
        for (int i = 0; i < guiTweens.Count; i++)
        {
            var tween = guiTweens[i];
            tween.PlayForward();
        }
    }

    void ToggleGUI(bool isShowing)
    {
        IsGUIShowing = isShowing;
        for (int i = 0; i < guiGameObjects.Count; i++)
        {
            GameObject guiObject = guiGameObjects[i];
            if (guiObject == null)
            {
                LogErrorNullRef("GUI", "guiGameObject");
                // A null entry is logged and skipped so the remaining objects are still toggled.
                continue;
            }

            guiObject.SetActive(isShowing);
        }
    }

    public void OnEnable()
    {
        // The timed view event starts only once game progress is loaded, while OnDisable ends it
        // regardless.
        if (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded)
        {
            return;
        }

        Analytics.LogTimedEvent("ViewMap");
    }

    public void OnDisable()
    {
        Analytics.LogEndTimedEvent("ViewMap");
    }

    public void UpdateButtonPosition(Transform button, Vector3 worldPosition)
    {
        // Screen pixel coordinates are used directly as the button's local position.
        Vector3 buttonPosition = uiCamera.WorldToScreenPoint(worldPosition);
        button.localPosition = buttonPosition;
    }

    public void OnWorldHover()
    {
    }

    public void OnWorldClick()
    {
        // Passes the current NGUI touch position, in screen pixels.
        Singleton<CampaignMapPanel>.Instance.OnWorldClick(UICamera.currentTouch.pos);
    }

    public void OnWorldDrag()
    {
    }

    public void OnWorldPress()
    {
    }

    public void OnWorldScroll()
    {
    }

    public void OnWorldSelect()
    {
        Singleton<MapCamera>.Instance.OnSelect();
    }

    public void OnWorldDeselect()
    {
        Singleton<MapCamera>.Instance.OnDeselect();
    }
}

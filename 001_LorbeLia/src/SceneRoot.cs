/*
 * Sets up or tears down the UI around a screen's root object when that screen's level wakes, and
 * builds the NGUI objects the screen needs. Awake compares the active level's name with the
 * configured scene name. On a match with dontLoadMainScene set, it builds helper objects, sets the
 * test stage and loads the listed test screens through SceneService. On a match without it, it
 * removes the helpers and loads level 0. When the names differ and a SceneService exists, the root
 * registers itself with that service instead. CreateNewUI builds a 2D UI root and camera, and
 * AddAnchor inserts a full-screen widget under which children and anchors are regrouped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneRoot : BehaviourExt {
    [SerializeField] private bool noParent;
    [SerializeField] private StageDesc testStage;
    [SerializeField] private SceneAnchor anchor;
    [SerializeField] private List<string> testScenes;
    [SerializeField] private GameObject startupScriptsPrefab;
    [SerializeField] private string scene = "Test";
    [SerializeField] private bool dontLoadMainScene = true;

    public bool DontLoadMainScene {
        get { return dontLoadMainScene; }
        set { dontLoadMainScene = value; }
    }

    public Transform Anchor { get { return anchor.widget.transform; } }

    public override void Awake() {
        base.Awake();

        // A match means the active level is this root's own scene, not a level it was loaded into.
        if (Application.loadedLevelName == scene)
        {
            if (dontLoadMainScene)
            {
                // Object.Instantiate is used only to create the startup scripts prefab.
                CreateHelperObjects(Instantiate);

                Stage.Instance.Current = testStage;

                if (noParent)
                {
                    // In noParent mode CreateHelperObjects made no UI, so a separate root is built
                    // here whose camera culls only the GUI layer, and SceneService is pointed at
                    // it.
                    var ui = CreateNewUI(LayerMask.NameToLayer("GUI"), LayerMaskUtility.OnlyIncluding(new[] {LayerMask.NameToLayer("GUI")}));
                    SceneService.Instance.Root = ui.transform;
                }

                // Names missing from SceneService's list are skipped by LoadSpecificScenes.
                StartCoroutine(SceneService.Instance.LoadSpecificScenes(testScenes));
            }
            else
            {
                // The helpers are removed before level 0 is loaded, with PoolService.Destroy doing
                // the removal.
                RemoveHelperObjects(PoolService.Destroy);
                Application.LoadLevel(0);
            }
        }
        else if (SceneService.HasInstance())
        {
            // A parent is logged as a component error, but the screen is still registered.
            if (transform.parent != null)
                Log.Error("Scene", ErrorCode.ComponentError, "Scene " + this + " was loaded that has a parent.", this);

            SceneService.Instance.AddScene(scene, gameObject);
        }
    }

    /// <summary>
    /// Returns null when this root already has a parent or its own UIRoot. Otherwise, unless
    /// noParent is set, it wraps the root in a new UI, refreshes the layout of the first SceneRoot
    /// found from this object down and returns that object. The startup scripts prefab is
    /// instantiated only when no object named StartupScripts exists, so repeated calls add no
    /// copies.
    /// </summary>
    public GameObject CreateHelperObjects(Func<UnityEngine.Object, UnityEngine.Object> instantiate) {
        GameObject ui = null;

        if (transform.parent == null && GetComponent<UIRoot>() == null) {
            if (!noParent) {
                var newUI = CreateNewUI(LayerMask.NameToLayer("GUI"), LayerMaskUtility.OnlyIncluding(new[] { LayerMask.NameToLayer("GUI"),
                                                                                                    LayerMask.NameToLayer("DebugGUI")}));
                // CreateNewUI returns the camera object, so the hierarchy becomes UI root, then
                // camera, then this root. RemoveCameraParent relies on that shape.
                transform.parent = newUI.transform;
            }

            var sceneRoot = GetComponentInChildren<SceneRoot>();
            sceneRoot.anchor.UpdateLayout();
            ui = sceneRoot.GameObject;
        }

        var startupScripts = GameObject.Find("StartupScripts");
        if (startupScripts == null) {
            instantiate(startupScriptsPrefab);
        }

        return ui;
    }

    public void RemoveHelperObjects(Action<GameObject> destroy) {
        RemoveCameraParent(destroy);

        var startupScripts = GameObject.Find("StartupScripts");
        if (startupScripts != null) {
            destroy(startupScripts);
        }
    }

    /// <summary>
    /// Acts only when a grandparent exists, matching the UI root, camera, scene shape built by
    /// CreateHelperObjects.
    /// </summary>
    private void RemoveCameraParent(Action<GameObject> destroy) {
        if (transform.parent != null && transform.parent.parent != null) {
            var sceneRoot = GetComponentInChildren<SceneRoot>();
            sceneRoot.UpdateAnchors();

            // The grandparent is read before detaching, because transform.parent is null
            // afterwards.
            var parentGo = transform.parent.parent.gameObject;
            transform.parent = null;
            // Destroying the UI root object also removes the camera beneath it.
            destroy(parentGo);
            // Unparenting keeps world scale, so the local scale would carry the removed root's
            // scaling without this reset.
            transform.localScale = Vector3.one;
        }
    }

    private void UpdateAnchors() {
        anchor.UpdateAnchors();
    }

    /// <summary>
    /// Flexible scaling uses a manual height of 768, kept between 640 and 768. The orthographic
    /// camera at depth 2 clears only depth, so it draws over lower-depth cameras, and its clip
    /// range runs from -2 to 2. The camera object is returned, not the root.
    /// </summary>
    public static GameObject CreateNewUI(int layer, int mask) {
        var ui = new GameObject("UI Root (2D)");
        var root = ui.AddComponent<UIRoot>();

        root.scalingStyle = UIRoot.Scaling.Flexible;
        root.manualHeight = 768;
        root.minimumHeight = 640;
        root.maximumHeight = 768;
        root.adjustByDPI = true;

        ui.layer = layer;

        var cam = NGUITools.AddChild<Camera>(ui);
        cam.clearFlags = CameraClearFlags.Depth;
        cam.depth = 2f;
        cam.backgroundColor = Color.grey;
        cam.cullingMask = mask;
        cam.orthographicSize = 1f;
        cam.orthographic = true;
        cam.nearClipPlane = -2f;
        cam.farClipPlane = 2f;

        cam.gameObject.AddComponent<DebugCamera>();

        var uiCam = cam.gameObject.AddComponent<UICamera>();
        uiCam.eventType = UICamera.EventType.UI_2D;

        return cam.gameObject;
    }

    public void UpdateLayout() {
        anchor.UpdateLayout();
    }

    /// <summary>
    /// Children are copied into a list first, because adding the anchor child and reparenting would
    /// change childCount and child indices during the loop.
    /// </summary>
    public UIWidget AddAnchor() {
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) {
            children.Add(transform.GetChild(i));
        }

        var anchor = NGUITools.AddChild<UIWidget>(gameObject);
        anchor.gameObject.name = "Anchor";

        // The anchor is stretched to this camera's view: relative 0 on bottom and left, 1 on top
        // and right, with zero offsets.
        var cam = NGUITools.FindCameraForLayer(gameObject.layer);

        anchor.bottomAnchor.target = cam.transform;
        anchor.bottomAnchor.relative = 0.0f;
        anchor.bottomAnchor.absolute = 0;

        anchor.topAnchor.target = cam.transform;
        anchor.topAnchor.relative = 1f;
        anchor.topAnchor.absolute = 0;

        anchor.leftAnchor.target = cam.transform;
        anchor.leftAnchor.relative = 0.0f;
        anchor.leftAnchor.absolute = 0;

        anchor.rightAnchor.target = cam.transform;
        anchor.rightAnchor.relative = 1f;
        anchor.rightAnchor.absolute = 0;

        // The local variable shadows the serialized field, so this.anchor is needed here.
        this.anchor.widget = anchor;

        foreach (var child in children) {
            child.parent = anchor.transform;
        }

        var anchors = gameObject.GetComponentsInChildren<UIAnchor>(true);
        foreach (var a in anchors) {
            // UIAnchors driven by this camera always get the new container. Others get it only
            // when they have none and don't sit on a camera.
            if (a.uiCamera == cam) {
                a.container = anchor.gameObject;
                continue;
            }

            if (a.container == null && a.GetComponent<Camera>() == null)
                a.container = anchor.gameObject;
        }

        var widgets = gameObject.GetComponentsInChildren<UIWidget>(true);
        foreach (var widget in widgets) {
            // Sprites, labels and 2D sprites keep their own anchoring. The new anchor widget
            // itself is also left alone, since its targets are already the camera.
            if (widget is UISprite || widget is UILabel || widget is UI2DSprite)
                continue;

            // Only fully unanchored widgets are tied to the new anchor on all four sides.
            if (widget.bottomAnchor.target == null && widget.leftAnchor.target == null &&
                widget.topAnchor.target == null && widget.rightAnchor.target == null) {
                widget.leftAnchor.target = anchor.transform;
                widget.topAnchor.target = anchor.transform;
                widget.rightAnchor.target = anchor.transform;
                widget.bottomAnchor.target = anchor.transform;
            }
        }

        return anchor;
    }
}

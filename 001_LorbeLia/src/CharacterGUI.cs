/*
 * Shows a 3D character model inside an NGUI widget. It sizes and offsets the model from
 * CharacterGUISettings and keeps every model material one render queue above the widget's draw
 * call. It also passes viewport clip edges to shaders that expose _ClipBelow or _ClipLeft.
 * UpdateLayout runs the whole pass, starting with Initialize, because the later steps loop over
 * the renderers Initialize gathers.
 */
using UnityEngine;

public class CharacterGUI : MonoBehaviour
{
    [SerializeField]
    private Camera guiCamera;

    [SerializeField]
    private GameObject characterModel;

    [SerializeField]
    private Transform sizeTransform;

    [SerializeField]
    private Transform clipBelowPosition;

    [SerializeField]
    private Transform clipLeftPosition;

    [SerializeField]
    private CharacterGUISettings settings;

    [SerializeField]
    private UIWidget widget;

    /// <summary>
    /// Stays empty until Initialize finds the model's renderers; Awake uses the empty array as its
    /// not-yet-initialized test.
    /// </summary>
    private Renderer[] renderers = new Renderer[0];

    #region Properties

    public PrefabDesc CurrentPrefabDesc { get; set; }

    public Transform SizeTransform
    {
        get { return sizeTransform; }
    }

    public GameObject CharacterModel
    {
        get { return characterModel; }
        set { characterModel = value; }
    }

    public CharacterGUISettings Settings
    {
        get { return settings; }
        set { settings = value; }
    }

    public Camera GUICamera
    {
        get { return guiCamera; }
        set { guiCamera = value; }
    }

    #endregion

    /// <summary>
    /// Shows or hides only the model object, not this component.
    /// </summary>
    public void Toggle(bool isToggled)
    {
        NGUITools.SetActive(CharacterModel, isToggled);
    }

    public void Awake()
    {
        if (renderers.Length == 0)
        {
            Initialize();
        }
    }

    public void OnEnable()
    {
        UpdateLayout();
    }

    private void Initialize()
    {
        if (characterModel != null)
        {
           renderers = characterModel.GetComponentsInChildren<Renderer>();
        }

        // When this object has no Camera, the GUI camera is replaced by the one NGUI finds for
        // this layer, overriding the serialized value.
        if (GetComponent<Camera>() == null)
        {
            guiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        if (widget != null)
        {
            // The queue becomes the draw call's final queue plus one; for example, 3000 gives
            // 3001. Without a draw call the stored setting is kept.
            settings.RenderQueue = widget != null && widget.drawCall != null ? widget.drawCall.finalRenderQueue + 1 : settings.RenderQueue;
        }
    }

    public void Update()
    {
        // Materials are rewritten only when the draw call's queue has changed, so frames with no
        // change cost no material writes.
        if (widget != null && widget.drawCall != null && widget.drawCall.finalRenderQueue + 1 != settings.RenderQueue)
        {
            settings.RenderQueue = widget.drawCall.finalRenderQueue + 1;
            UpdateRenderQueue();
        }
    }

    /// <summary>
    /// Does nothing without a model. Otherwise it gathers renderers again on every call, so a model
    /// swapped in at runtime is picked up.
    /// </summary>
    public void UpdateLayout()
    {
        if (characterModel != null)
        {
            Initialize();
            UpdateSize();
            UpdateOffset();
            UpdateRenderQueue();
            UpdateClipValues();
        }
    }

    public void UpdateClipValues()
    {
        UpdateClipBelow();
        UpdateClipLeft();
    }

    public void UpdateRenderQueue()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            var renderer = renderers[i];

            // Reading material gives this renderer its own instance, so these changes touch only
            // this model.
            if (renderer.material != null)
            {
                renderer.material.renderQueue = Settings.RenderQueue;
            }

        }
    }

    private void UpdateOffset()
    {
        sizeTransform.localPosition = Settings.Offset;
    }

    private void UpdateSize()
    {
        sizeTransform.localScale = new Vector3(Settings.Size.x, Settings.Size.y, 1f);
    }

    private void UpdateClipBelow()
    {
        if (clipBelowPosition != null && guiCamera != null)
        {
            // Viewport coordinates run from 0 at the bottom-left to 1 at the top-right, so the
            // clip value is the marker's screen height as a fraction.
            var clip = guiCamera.WorldToViewportPoint(clipBelowPosition.position).y;
            UpdateClip("_ClipBelow", clip);
        }
    }

    private void UpdateClipLeft()
    {
        if (clipLeftPosition != null && guiCamera != null)
        {
            var clip = guiCamera.WorldToViewportPoint(clipLeftPosition.position).x;
            UpdateClip("_ClipLeft", clip);
        }
    }

    private void UpdateClip(string key, float clip)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            var renderer = renderers[i];

            // Skips renderers destroyed since Initialize and materials whose shader lacks the
            // property.
            if (renderer != null &&
                renderer.material != null &&
                renderer.material.HasProperty(key))
            {
                renderer.material.SetFloat(key, clip);
            }
        }
    }

    /// <summary>
    /// Reapplies the layout whenever gizmos are drawn, so edits show in the scene view.
    /// </summary>
    public void OnDrawGizmos()
    {
        UpdateLayout();
    }

}

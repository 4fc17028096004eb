/*
 * One cutscene page: a JPEG image loaded from Key, plus up to three dialog boxes (top-left, left
 * and right) driven by localization keys. Calls go in this order. UpdateFromDesc copies the key
 * and the dialog key from a description and sets the anchors. Cache writes the dialog keys into
 * their localize components, shows only the boxes that have a key, and starts loading the texture.
 * Activate refreshes the text and fades the content in. Deactivate fades the content out and then
 * frees the texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutscenePage : MonoBehaviour
{
    [SerializeField]
    private LoadJpegTexture textureLoader;
    [SerializeField]
    private UITexture texture;
    [SerializeField]
    private TweenAlpha contentAlphaTween;
    [SerializeField]
    private UIWidget content;
    [SerializeField]
    private UITweener dialogTween;

    /// <summary>
    /// Used as the texture loader's resource path in Cache.
    /// </summary>
    [SerializeField]
    private string key;
    /// <summary>
    /// If this is null or empty, Cache hides topLeftContent; the same holds for left and right.
    /// </summary>
    [SerializeField]
    private string topLeft;
    [SerializeField]
    private GameObject topLeftContent;
    [SerializeField]
    private UIWidget topLeftWidget;
    [SerializeField]
    private UILocalize topLeftLocalize;
    [SerializeField]
    private string left;
    [SerializeField]
    private GameObject leftContent;
    [SerializeField]
    private UIWidget leftWidget;
    [SerializeField]
    private UILocalize leftLocalize;
    [SerializeField]
    private string right;
    [SerializeField]
    private GameObject rightContent;
    [SerializeField]
    private UIWidget rightWidget;
    [SerializeField]
    private UILocalize rightLocalize;

    /// <summary>
    /// Every entry in this list and in envelopContents has its anchors refreshed in Activate. Both
    /// lists must be assigned, not null.
    /// </summary>
    [SerializeField]
    private List<UIRect> rectContents;
    [SerializeField]
    private List<EnvelopContent> envelopContents;

    public string Key
    {
        get
        {
            return key;
        }
        set
        {
            key = value;
        }
    }

    /// <summary>
    /// False when there is no loader, so a page without one never counts as loading.
    /// </summary>
    public bool IsLoading
    {
        get
        {
            return textureLoader != null && textureLoader.IsLoading;
        }
    }

    public string TopLeft
    {
        get
        {
            return topLeft;
        }
        set
        {
            topLeft = value;
        }
    }

    public string Left
    {
        get
        {
            return left;
        }
        set
        {
            left = value;
        }
    }

    public string Right
    {
        get
        {
            return right;
        }
        set
        {
            right = value;
        }
    }

    public void Reset()
    {
        textureLoader = gameObject.GetComponentInChildren<LoadJpegTexture>();
    }

    /// <summary>
    /// Only the dialog field that matches the dialog type is written. The other two keep their old
    /// values, and Cache shows any of them that is not empty.
    /// </summary>
    public void UpdateFromDesc(UIWidget anchor, CutsceneDescPage desc)
    {
        Key = desc.Key;
        switch (desc.Dialog.Type)
        {
            case CutsceneDescDialogType.TopLeft:
                TopLeft = desc.Dialog.Key;
                break;
            case CutsceneDescDialogType.Left:
                Left = desc.Dialog.Key;
                break;
            case CutsceneDescDialogType.Right:
                Right = desc.Dialog.Key;
                break;
        }
        // set anchors
        var anch = anchor.transform;
        // Anchors the texture's left and right edges to the anchor's left and right edges. Setting
        // the bottom and top targets to null leaves the height unanchored.
        texture.leftAnchor.Set(anch, 0f, 0f);
        texture.rightAnchor.Set(anch, 1f, 0f);
        texture.bottomAnchor.Set(null, 0f, 0f);
        texture.topAnchor.Set(null, 0f, 0f);

        // Sets all four edges to one point: 40 units right of the anchor's left edge and 40 units
        // below its top edge.
        topLeftWidget.leftAnchor.Set(anch, 0f, 40f);
        topLeftWidget.rightAnchor.Set(anch, 0f, 40f);
        topLeftWidget.bottomAnchor.Set(anch, 1f, -40f);
        topLeftWidget.topAnchor.Set(anch, 1f, -40f);

        var diag = desc.Dialog;
        // Position is a fraction of the anchor. For example, (0.25, 0.75) puts the widget a
        // quarter of the way across and three quarters of the way up. The left and right widgets
        // share this point, and Cache shows only the one with a key.
        leftWidget.leftAnchor.Set(anch, diag.Position.x, 0f);
        leftWidget.rightAnchor.Set(anch, diag.Position.x, 0f);
        leftWidget.bottomAnchor.Set(anch, diag.Position.y, 0f);
        leftWidget.topAnchor.Set(anch, diag.Position.y, 0f);

        rightWidget.leftAnchor.Set(anch, diag.Position.x, 0f);
        rightWidget.rightAnchor.Set(anch, diag.Position.x, 0f);
        rightWidget.bottomAnchor.Set(anch, diag.Position.y, 0f);
        rightWidget.topAnchor.Set(anch, diag.Position.y, 0f);
    }

    public void Cache()
    {
        // With no loader, Cache returns before it writes any dialog key or toggles any box.
        if (textureLoader == null)
        {
            Log.WarnNullRef("Cutscene", "textureLoader", this);
            return;
        }
        if (!string.IsNullOrEmpty(topLeft))
        {
            topLeftLocalize.key = topLeft;
        }
        if (!string.IsNullOrEmpty(left))
        {
            leftLocalize.key = left;
        }
        if (!string.IsNullOrEmpty(right))
        {
            rightLocalize.key = right;
        }
        NGUITools.SetActive(topLeftContent, !string.IsNullOrEmpty(topLeft));
        NGUITools.SetActive(leftContent, !string.IsNullOrEmpty(left));
        NGUITools.SetActive(rightContent, !string.IsNullOrEmpty(right));
        
        // Key must already be set, by UpdateFromDesc or the property, because it becomes the load
        // path here.
        textureLoader.ResourcePath = key;
        textureLoader.Cache();
    }

    public void Activate(bool animate)
    {
        // Sends OnLocalize to every child, so each localize component picks up the keys set in
        // Cache. This happens even when there is no tween.
        BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        // With no tween, this returns early and the anchor lists below are not refreshed either.
        if (contentAlphaTween == null)
        {
            return;
        }
        // Clears any Done callback left over from a Deactivate, so fading in does not destroy the
        // texture.
        contentAlphaTween.onFinished.Clear();
        if (animate)
        {
            // Starts the tween from its beginning and plays it forward. Without animation it jumps
            // to its end.
            contentAlphaTween.Sample(0f, false);
            contentAlphaTween.PlayForward();
        }
        else
        {
            contentAlphaTween.Sample(1f, true);
        }

        for (int i = 0; i < envelopContents.Count; i++)
        {
            var envelopContent = envelopContents[i];
            envelopContent.UpdateAnchors();
        }
        for (int i = 0; i < rectContents.Count; i++)
        {
            UIRect rectContent = rectContents[i];
            rectContent.UpdateAnchors();
        }
    }

    /// <summary>
    /// Restarts the dialog tween from its beginning.
    /// </summary>
    void ActivateDialog()
    {
        dialogTween.Sample(0f, false);
        dialogTween.PlayForward();
    }

    public void Deactivate(bool animate, Action done)
    {
        DeactivateTexture(animate, done);
    }

    void DeactivateTexture(bool animate, Action done)
    {
        // The callback runs at once, before the fade-out starts, not when the fade-out ends.
        if (done != null)
        {
            done();
        }

        if (animate)
        {
            // Putting the factor at 1 makes the reverse play start from the fully faded-in end,
            // wherever a fade-in had got to. SetOnFinished replaces earlier callbacks, so Done
            // runs once the fade-out ends.
            contentAlphaTween.tweenFactor = 1f;
            contentAlphaTween.SetOnFinished(Done);
            contentAlphaTween.PlayReverse();
        }
        else
        {
            Done();
        }
    }

    /// <summary>
    /// Stops the tween, forces the content to be invisible and frees the loaded texture. Each step
    /// is skipped when its reference is null.
    /// </summary>
    void Done()
    {
        if (contentAlphaTween != null)
        {
            contentAlphaTween.enabled = false;
        }
        if (content != null)
        {
            content.alpha = 0f;
        }
        if (textureLoader != null)
        {
            textureLoader.DestroyTexture();
        }
    }
}

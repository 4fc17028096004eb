/*
 * Decodes image bytes stored as a TextAsset under Resources into a Texture2D and assigns it to a
 * UITexture, or failing that to the renderer's material. Load may start the LoadTexture coroutine,
 * which runs Init on first use, moves state to Loading and ends at Loaded on every exit, whether
 * it succeeds or only warns. Cache loads ResourcePath only when no load has started.
 * DestroyTexture detaches the texture and drops state back to Initialized, so a later Cache loads
 * again.
 */
using System.Collections;
using UnityEngine;

public class LoadJpegTexture : BehaviourExt
{
    public enum LoadState
    {
        Start,
        Initialized,
        Loading,
        Loaded
    }

    [SerializeField] string resourcePath;
    [SerializeField] bool useAsync;
    [SerializeField] UITexture uiTexture;

	bool initialized;

    Material material;
    Texture2D texture2D;

    /// <summary>
    /// Ordered Start &lt; Initialized &lt; Loading &lt; Loaded; Cache compares with &gt;=, so the
    /// declaration order matters.
    /// </summary>
    LoadState state;

    public Texture2D Texture2D { get { return texture2D; } }
    /// <summary>
    /// Also true before any load starts, since Start and Initialized are not Loaded.
    /// </summary>
    public bool IsLoading { get { return state != LoadState.Loaded; } }
    public string ResourcePath { get { return resourcePath; } set { resourcePath = value; } }

    void Init()
    {
        if (uiTexture == null)
        {
            uiTexture = GetComponent<UITexture>();
        }

        if (uiTexture == null && renderer)
        {
            this.material = renderer.material;
        }

        this.state = LoadState.Initialized;
    }

    /// <summary>
    /// The coroutine runs on the CutsceneService instance when one exists, and otherwise on this
    /// object only outside play mode; in play mode with no such service nothing is loaded.
    /// </summary>
    public void Load(string path)
    {
        if (Singleton<CutsceneService>.HasInstance())
        {
            Singleton<CutsceneService>.Instance.StartCoroutine(LoadTexture(false, path));
        }
        else if (!Application.isPlaying)
        {
            StartCoroutine(LoadTexture(false, path));
        }
    }

    public void Cache()
    {
        if (this.state >= LoadState.Loading)
        {
            return;
        }

        // Load and cache texture
        Load(this.ResourcePath);
    }

    IEnumerator LoadTexture(bool oneFrameDelay, string path)
    {
        if (this.state == LoadState.Start)
        {
            Init();
        }

        this.state = LoadState.Loading;

        if (oneFrameDelay)
        {
            yield return null;
        }

        if (this.uiTexture == null && this.material == null)
        {
            Log.Warn("Resources", "Cannot find any UITexture or material to load a texture into.", this);
            this.state = LoadState.Loaded;
            yield break;
        }

        if (string.IsNullOrEmpty(path))
        {
            Log.Warn("Resources", "Cannot Load resource without path.", this);
            this.state = LoadState.Loaded;
            yield break;
        }

        TextAsset fileBytes = null;

        // Outside play mode in the editor the synchronous path is used even when useAsync is set;
        // the async request is polled once per frame.
        if (this.useAsync && !(Application.isEditor && !Application.isPlaying))
        {
            ResourceRequest request = Resources.LoadAsync(path, typeof(TextAsset));
            while (!request.isDone)
            {
                yield return null;
            }
            fileBytes = request.asset as TextAsset;
        }
        else // not async

        {
            fileBytes = Resources.Load(path, typeof(TextAsset)) as TextAsset;

        }

        if (fileBytes == null)
        {
            LogWarn("Resources", ErrorCode.TextureNotFound, "Jpeg not found: " + path, path);

            this.state = LoadState.Loaded;
            yield break;
        }

        if (this.texture2D == null)
        {
            // The 4x4 size is a placeholder that LoadImage resizes, and the same Texture2D is
            // reused by later loads.
            this.texture2D = new Texture2D(4, 4);
        }

        this.texture2D.LoadImage(fileBytes.bytes);

        // Only the byte asset is unloaded; the decoded texture lives on in texture2D.
        Resources.UnloadAsset(fileBytes);

        if (uiTexture != null)
        {
            this.uiTexture.mainTexture = Texture2D;
        }
        else
        {
            this.material.mainTexture = Texture2D;
        }

        this.state = LoadState.Loaded;
    }

    public void DestroyTexture()
    {
        if (uiTexture != null && uiTexture.mainTexture != null)
        {
            this.uiTexture.mainTexture = null;
        }

        if (this.material != null && material.mainTexture != null)
        {
            this.material.mainTexture = null;
        }

        texture2D = null;
        Resources.UnloadUnusedAssets();

        this.state = LoadState.Initialized;
    }
}

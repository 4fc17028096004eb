using System.Collections;
using UnityEngine;

/// <summary>
/// Use this script only in cases where an Image will not fit on a TextAsset, 
/// which happens around the limit of 21 MB per asset.
/// Otherwise, just use textures as usual.
/// </summary>
[ExecuteInEditMode]
public class LoadJpegWhileEnabled : MonoBehaviour
{
	/// <summary>
	/// These communicate the state, and make sure that we are aware of what's going on.
	/// The most dangerous behaviour is flickering when changing scenes = not enough time
	/// to load everything. To avoid this, we use caching and states.
	/// </summary>
	private enum State
	{
		Start,
		Initialized,
		/// <summary>
		/// While in this state the texture is already being loaded, so OnEnable and Cache must not
		/// start a second load.
		/// </summary>
		Loading,     // there be race conditions. If Cache() is called while the initial Loading is happening, it will not return! Do not wait on a Cache();
		Loaded      // caching of the texture is ready, next OnEnable should return right away
	}	
	
	#region Fields

	[SerializeField] private string resourcePath;

	[SerializeField] private UIStretch stretch;
	private UITexture uiTexture;
	
	// Has the initialization been called?
	private bool initialized;

	// So that we can reuse this component.
	private Material material;
	private Texture2D texture2D;
	
	// Resource management states.
	private State state = State.Start;

	#endregion

	/// <summary>
	/// Path to the jpeg file to be loaded in the Resources folder;
	/// usage: ClipRadar.CreateChild<LoadJpegWhileEnabled>().ResourcePath = texture_name;
	/// </summary>
	public string ResourcePath
	{
		get
		{
			return resourcePath;
		}
		set
		{
			// Assigning the same path is a no-op, so no reload or unload happens.
			if (resourcePath == value)
			{
				return;
			}

			Log.Info("Resources", "ResourcePath=" + value);
			resourcePath = value;

			// Any load in progress for the old path is stopped and its texture dropped before the
			// new path is used.
			StopAllCoroutines();
			ClearTextures();
			// Dropping back to Initialized lets the next OnEnable or Cache load the new path.
			if (state > State.Initialized)
			{
				state = State.Initialized;
			}
			
			// Only if already loaded, otherwise the enable event will trigger this.
			if (gameObject.activeInHierarchy && Singleton<CutsceneService>.HasInstance())
			{
				// Runs on the service object so the coroutine survives this object being toggled.
				Singleton<CutsceneService>.Instance.StartCoroutine(LoadTexture(false));
			}
		}
	}

	private void Init()
	{
		// Get a default stretch from the game object if there's one, its ok to be null.
		if (stretch == null)
		{
			stretch = GetComponent<UIStretch>();
		}

		// Check if a user texture is attached:
		if (uiTexture == null)
		{
			uiTexture = GetComponent<UITexture>();
		}

		// Without a UITexture the renderer's material is the fallback target; accessing
		// renderer.material gives this object its own material instance.
		if (uiTexture == null && renderer)
		{
			// Cache the material.
			material = renderer.material;
		}
		state = State.Initialized;
	}

	private void OnEnable()
	{
		// Already loaded, so re-enabling shows the cached texture with no reload.
		if (state >= State.Loaded)
		{
			return;
		}

		// Delay check because of races with App.OnEnable(); alternatively, set a Script Execution Order for "App" to e.g., -9999.
		if (Singleton<CutsceneService>.HasInstance())
		{
			Singleton<CutsceneService>.Instance.StartCoroutine(LoadTexture(false));
		}
		else if (!Application.isPlaying)
		{
			// When working in-editor, without the services running, we need this.
			StartCoroutine(LoadTexture(false));
		}
	}

	/// <summary>
	/// This will load the jpeg, prohibiting OnEnable calls from making race conditions by setting cattle car token.
	/// Should be called right after the instantiation event in which the object was created.
	/// Texture will not be rendered until OnEnable is called. This allows preloading the resource by e.g., calling
	/// it from the previous scene.
	/// Note that caching will not work if the app is not running, as this is instantiated during the start of it.
	/// </summary>
	public void Cache()
	{
		if (state >= State.Loaded)
		{
			return;
		}

		if (Singleton<CutsceneService>.HasInstance())
		{
			Singleton<CutsceneService>.Instance.StartCoroutine(LoadTexture(true));
		}
	}

	/// <summary>
	/// Load a jpeg using the new Unity 4.3 method and apply to a UITexture or material of this GameObject.
	/// </summary>
	/// <param name="oneFrameDelay">Should we wait a frame after loading the Jpeg to apply it? (used when caching the object)</param>
	/// <returns></returns>
	private IEnumerator LoadTexture(bool oneFrameDelay)
	{
#region Setup
		// Cache initialization.
		if (state == State.Start)
		{
			Init();	
		}
		
		// Set before any yield so a second call during the delay sees Loading.
		state = State.Loading;
		
		// Not in the reference implementation by Unity, but to make OnEnable execution faster.
		if (oneFrameDelay) 
		{
			yield return null; 
		}

		// Load new Jpeg ting.
		if (texture2D == null)
		{
			// The 4x4 size is only a placeholder; LoadImage resizes the texture to the image's
			// dimensions.
			texture2D = new Texture2D(4, 4);
			texture2D.name = resourcePath;
		}
#endregion

		// If there is no place to put the loaded image, we give up.
		if (uiTexture == null && material == null)
		{
			Log.Warn("Resources", "Cannot find any UITexture or material to load a texture into.", this);
			yield return null;
		}
		else
		{
			// Instead of using Unity's loader, we must load the files ourselves.
			// http://docs.unity3d.com/Documentation/ScriptReference/WWW.LoadImageIntoTexture.html

			// If there is no file, give up.
			TextAsset textAsset = Resources.Load(ResourcePath, typeof(TextAsset)) as TextAsset;
			if (textAsset == null)
			{
				Log.Warn("Resources", ErrorCode.ResourceNotFound, "Jpeg not found: " + ResourcePath, ResourcePath, this);
				yield return null;
			}
			else
			{
				// Apply textures.
				texture2D.LoadImage(textAsset.bytes);
				// The raw bytes asset is freed right after decoding; only the texture is kept.
				Resources.UnloadAsset(textAsset);

				if (uiTexture != null)
				{
					uiTexture.mainTexture = texture2D;
				}
				else
				{
					// Apply to the material.
					material.mainTexture = texture2D;
				}
			}
		}
		
		// No more delay after this point, so we need to lock the execution of the OnEnable() until
		// this function is done, as it will then be loaded. Otherwise multiple textures will be loaded on top of each other.
		// The measures previously taken with state will avoid that race condition, though.
		state = State.Loaded;
	}
	
	private void OnDisable()
	{
		//Unloads them.
		ClearTextures();
		// Textures are freed on disable, so the next enable loads again from Resources.
		if (state > State.Initialized)
		{
			state = State.Initialized;
		}
	}

	private void ClearTextures()
	{
		// Free from memory.
		if (uiTexture != null && uiTexture.mainTexture != null)
		{
			uiTexture.mainTexture = null;
		}
		
		if (material != null && material.mainTexture != null)
		{
			material.mainTexture = null;
		}
		
		texture2D = null;

		// Needed because dropping the reference alone doesn't free the texture memory.
		Resources.UnloadUnusedAssets();
	}
}

using UnityEngine;

/// <summary>
/// This script can be used to stretch a sprite, a panel or a simple widget according to the specified parameters.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("UI/Stretch Brimedor")]
public class Stretch : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
		BasedOnHeight,
		FillKeepingRatio,
		FitInternalKeepingRatio,
	}

	/// <summary>
	/// UI camera is necessary for the stretching to work. If it's left empty, NGUITools.FindCameraForLayer() will be used.
	/// </summary>

	public Camera uiCamera;

	/// <summary>
	/// Simple container widget that will be used as the filling region.
	/// </summary>

	public GameObject container;

	/// <summary>
	/// Sizing method to use.
	/// </summary>

	public Style style = Style.None;

	/// <summary>
	/// Size relative to the filling region.
	/// </summary>

	public Vector2 relativeSize = Vector2.one;

	/// <summary>
	/// Initial size of the stretched widget. Used by the ratio-keeping styles.
	/// </summary>

	public Vector2 initialSize = Vector2.one;

	/// <summary>
	/// Border padding, if the sprite's border should not be overlapping with the edge of the screen.
	/// </summary>

	public Vector2 borderPadding = Vector2.zero;

	/// <summary>
	/// Minimum size the widget is allowed to shrink to.
	/// </summary>
	
	public Vector2 minimumSize = Vector2.zero;

	/// <summary>
	/// Whether this script will be destroyed after running once.
	/// </summary>

	public bool runOnlyOnce = false;

	#region Private Members
	[SerializeField][HideInInspector] UIWidget widgetContainer;//Legacy
	Transform mTrans;
	UIWidget mWidget;
	UISprite mSprite;
	UIPanel mPanel;
	Camera mCamera;
	UIRoot mRoot;
	Animation mAnim;
	Rect mRect;
	TweenPosition mTween;
	#endregion
	void Reset()
	{
		OnEnable();
	}

	/// <summary>
	/// Cache the components.
	/// </summary>

	void OnEnable ()
	{
		mAnim = GetComponent<Animation>();
		mRect = new Rect();
		mTrans = transform;
		mWidget = GetComponent<UIWidget>();
		mSprite = GetComponent<UISprite>();
		mPanel = GetComponent<UIPanel>();
		mCamera = GetComponent<Camera>();
		mTween = GetComponent<TweenPosition>();
	}
	
	private UIWidget wc;
	private UIPanel pc;
	private UILayout layout;
	/// <summary>
	/// Resolve the container components.
	/// </summary>

	void Start ()
	{
		//Legacy
		if (container == null && widgetContainer != null) {
			container = widgetContainer.gameObject;
			widgetContainer = null;
		}
		wc = container == null ? null : container.GetComponent<UIWidget>();
		// Set to null if there is no container; otherwise the panel is looked up even when a
		// widget was found.
		pc = container == null && wc == null ? null : container.GetComponent<UIPanel>();
		layout = container == null ? null : container.GetComponent<UILayout>();
		if (mTween == null) mTween = GetComponent<TweenPosition>();
		// Runs once at start so the size is right on the first frame.
		Update();
	}
	private void Localize(){
		Update();
	}
	void Update ()
	{
		if (uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		if (mRoot == null)
		{
			mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
		}

		// If there is an animation attached, don't modify the rect
		if (mAnim != null && mAnim.isPlaying) return;

		if (style != Style.None)
		{
			// Stays 1 unless the camera rect is used, so only screen pixels are converted to
			// UIRoot units.
			float adjust = 1f;
			
			if(wc != null){
				Bounds b = wc.CalculateBounds(transform.parent);
				mRect.x = b.min.x;
				mRect.y = b.min.y;
				mRect.width = b.size.x;
				mRect.height = b.size.y;
			}
			else if (pc != null)
			{
				if(pc.clipping == UIDrawCall.Clipping.None){
					// Unclipped panels cover the whole screen in root units. Example: activeHeight
					// 720 and a screen height of 1440 give v = 0.25, so a 2560 px width becomes
					// -640..640.
					float v = mRoot != null ? (float)mRoot.activeHeight/Screen.height * 0.5f : 0.5f;
					mRect.xMin = -Screen.width * v;
					mRect.yMin = -Screen.height * v;
					mRect.xMax = -mRect.xMin;
					mRect.yMax = -mRect.yMin;
				} else {
					Vector4 cr = pc.finalClipRegion;
					mRect.x = cr.x - (cr.z * 0.5f);
					mRect.y = cr.y - (cr.w * 0.5f);
					mRect.width = cr.z;
					mRect.height = cr.w;
				}
			}
			else if(layout != null){
				Vector2 size = layout.Size;
				Vector2 position = layout.CalculateStartingPosition();
				mRect.x = position.x;
				mRect.y = position.y;
				mRect.width = size.x;
				mRect.height = size.y;
			}
			else if (container != null)
			{
				Transform myParent = transform.parent;
				Bounds b = (myParent != null) ? NGUIMath.CalculateRelativeWidgetBounds(myParent, container.transform) : NGUIMath.CalculateRelativeWidgetBounds(container.transform);
				mRect.x = b.min.x;
				mRect.y = b.min.y;
				mRect.width = b.size.x;
				mRect.height = b.size.y;
			}
			else if (uiCamera != null)
			{
				mRect = uiCamera.pixelRect;
				if (mRoot != null) adjust = mRoot.pixelSizeAdjustment;
			}
			else return;

			float x0 = mRect.width;
			float y0 = mRect.height;

			if (adjust != 1f && y0 > 1f)
			{
				// Scales pixels to virtual units by height. Example: 1080 px height with
				// activeHeight 720 gives a ratio of 0.667.
				float ratio = mRoot.activeHeight / y0;
				x0 *= ratio;
				y0 *= ratio;
			}

			Vector3 v2 = (mWidget != null) ?
				new Vector3((float)mWidget.width, (float)mWidget.height) : mTrans.localScale;

			if (style == Style.BasedOnHeight)
			{
				v2.x = relativeSize.x * y0;
				v2.y = relativeSize.y * y0;
			}
			else if (style == Style.FillKeepingRatio)
			{
				float screenRatio = x0 / y0;
				float textureRatio = initialSize.x / initialSize.y;

				// Fill: scales to cover the region, so one side may overflow. Example: a 100x100
				// image in a 200x100 region has ratios 1 < 2, so it becomes 200x200.
				if (textureRatio < screenRatio)
				{
					float scale = x0 / initialSize.x;
					v2.x = x0;
					v2.y = initialSize.y * scale;
				}
				else
				{
					float scale = y0 / initialSize.y;
					v2.x = initialSize.x * scale;
					v2.y = y0;
				}
			}
			else if (style == Style.FitInternalKeepingRatio)
			{
				float screenRatio = x0 / y0;
				float textureRatio = initialSize.x / initialSize.y;

				// Fit: scales to lie fully inside the region. The same 100x100 image in a 200x100
				// region becomes 100x100.
				if (textureRatio > screenRatio)
				{
					float scale = x0 / initialSize.x;
					v2.x = x0;
					v2.y = initialSize.y * scale;
				}
				else
				{
					float scale = y0 / initialSize.y;
					v2.x = initialSize.x * scale;
					v2.y = y0;
				}
			}
			else
			{
				if (style != Style.Vertical) v2.x = relativeSize.x * x0;
				if (style != Style.Horizontal) v2.y = relativeSize.y * y0;
			}

			if (mSprite != null)
			{
				// The sprite padding is scaled by the atlas pixel size, unlike the widget branch
				// below.
				float pixelSize = (mSprite.atlas != null) ? mSprite.atlas.pixelSize : 1f;

				v2.x -= (borderPadding.x * pixelSize);
				v2.y -= (borderPadding.y * pixelSize);

				// Rounded to whole pixels and never below minimumSize; the axis that is not
				// stretched keeps its size.
				if (style != Style.Vertical) mSprite.width = Mathf.Max(Mathf.RoundToInt(minimumSize.x), Mathf.RoundToInt(v2.x));
				if (style != Style.Horizontal) mSprite.height = Mathf.Max(Mathf.RoundToInt(minimumSize.y), Mathf.RoundToInt(v2.y));

				// Size was applied to the widget, so scale is reset to one to avoid applying it
				// twice.
				v2 = Vector3.one;
			}
			else if (mWidget != null)
			{
				if (style != Style.Vertical) mWidget.width = Mathf.Max(Mathf.RoundToInt(minimumSize.x), Mathf.RoundToInt(v2.x - borderPadding.x));
				if (style != Style.Horizontal) mWidget.height = Mathf.Max(Mathf.RoundToInt(minimumSize.y), Mathf.RoundToInt(v2.y - borderPadding.y));
				v2 = Vector3.one;
			}
			else if (mPanel != null)
			{
				Vector4 cr = mPanel.baseClipRegion;
				if (style != Style.Vertical) cr.z = v2.x - borderPadding.x;
				if (style != Style.Horizontal) cr.w = v2.y - borderPadding.y;
				mPanel.baseClipRegion = cr;
				v2 = Vector3.one;
			}
			else if (mTween != null)
			{
				if(style != Style.Vertical){
					// For a tween the size becomes a symmetric motion range from -x to +x.
					float x = (v2.x - borderPadding.x);
					mTween.from.x = -x;
					mTween.to.x = x;
				}
				if(style != Style.Horizontal){
					float y = (v2.y - borderPadding.y);
					mTween.from.y = -y;
					mTween.to.y = y;
				}
				v2 = Vector3.one;
			}
			else if (mCamera != null)
			{
				Rect pr = mCamera.pixelRect;

				if (style != Style.Vertical)
				{
					pr.width = v2.x - borderPadding.x;
					// The camera viewport is centered on the screen.
					pr.x = (Screen.width - pr.width) / 2f;
				}

				if (style != Style.Horizontal)
				{
					pr.height = v2.y - borderPadding.y;
					pr.y = (Screen.height - pr.height) / 2f;
				}
				mCamera.pixelRect = pr;
				v2 = Vector3.one;
			}
			else
			{
				if (style != Style.Vertical) v2.x -= borderPadding.x;
				if (style != Style.Horizontal) v2.y -= borderPadding.y;
			}

			if (mTrans.localScale != v2)
			{
				mTrans.localScale = v2;
			}
			if(runOnlyOnce && Application.isPlaying){
				// Destroyed only in play mode, so in the editor the component stays and keeps
				// updating.
				PoolService.Destroy(this);
			}
		}
	}
}

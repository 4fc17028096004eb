/*
 * Scrolls the parent UIScrollView so that an assigned object sits in the middle of the panel's
 * clip region, clamped so the view stays within the content, and when the scroll ends it
 * highlights or reveals the matching stage button. Setting centeredObject only raises a flag, and
 * Update does the recentering on the next frame, so several assignments in one frame lead to one
 * recenter. The scroll view is looked up once, on the first recenter, and the component turns
 * itself off if none is found.
 */
using UnityEngine;

/// <summary>
/// Attach this script to a panel with a scroll bar => and it will then center itself on a centered child.
/// </summary>
public class CenterOnLevel : MonoBehaviour
{
	UIScrollView mDrag;
	/// <summary>
	/// Set by the centeredObject setter and cleared by Update right after Recenter runs.
	/// </summary>
	bool reCenter;
	GameObject mCenteredObject;
	/// <summary>
	/// True until the first spring starts; it picks the larger spring value for that first move
	/// only.
	/// </summary>
	private bool first = true;

	public GameObject centeredObject
	{
		get
		{
			return mCenteredObject;
		}
		set
		{
			mCenteredObject = value;
			reCenter = true;
		}
	}
	void OnDragFinished()
	{
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		if (reCenter)
		{
			Recenter();
			reCenter = false;
		}
	}

	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);

			if (mDrag == null)
			{
				Log.Warn("GUI", GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", gameObject);
				// Disabling stops Update, so no further recenter attempts are made on this object.
				enabled = false;
				return;
			}

			// Routes drag-finished from the scroll view and from whichever scroll bars exist to
			// this component.
			mDrag.onDragFinished = OnDragFinished;
			if (mDrag.horizontalScrollBar != null)
			{
				mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
			}
			if (mDrag.verticalScrollBar != null)
			{
				mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}

		UIPanel panel = mDrag.panel;

		if (panel == null)
		{
			Log.Warn("GUI", "No panel found.", gameObject);
			return;
		}

		// Leftover drag momentum is cleared so it does not keep scrolling against the spring.
		mDrag.currentMomentum = Vector3.zero;

		if (mCenteredObject != null)
		{
			// Panel center
			Vector4 clipRegion = panel.finalClipRegion;
			Transform t = panel.cachedTransform;

			Vector3 localCenter = t.InverseTransformPoint(mCenteredObject.transform.position);

			// Bounds of every widget under the panel, in panel space; the view must not scroll
			// past these.
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(panel.transform);

			// A clip-sized rectangle centred on the target, where z and w of finalClipRegion are
			// width and height; e.g. an 800x600 clip around (1200,0) spans (800,-300) to
			// (1600,300).
			Bounds panelBounds = new Bounds(localCenter, new Vector3(clipRegion.z, clipRegion.w));

			// Offset that pushes that rectangle back inside the content; e.g. if the content ends
			// at x=1500, the rectangle's max of 1600 gives an offset of -100 and a target x of
			// 1100.
			Vector3 constrainOffset = NGUIMath.ConstrainRect((Vector2)panelBounds.min, (Vector2)panelBounds.max, (Vector2)bounds.min, (Vector2)bounds.max).ToVector3();

			Vector3 targetLocalPos = localCenter + constrainOffset;
			targetLocalPos.z = t.localPosition.z;
			// NGUI's SpringPanel uses this as strength, so 1000 makes the first centering nearly
			// instant while 8 animates later ones.
			float duration = first ? 1000f : 8f;
			first = false;
			// The scroll view object is sprung to the negated point, which brings that point to
			// the panel origin.
			SpringPanel.Begin(mDrag.gameObject, -targetLocalPos, duration).onFinished = OnFinished;
		}
	}

	/// <summary>
	/// Runs once the spring settles. It highlights the last played stage, and it plays the unlock
	/// effect only for the stage waiting to be revealed, stopping the effect on any other stage.
	/// </summary>
	private void OnFinished()
	{
		if (centeredObject != null)
		{
			StageButton stageButton = centeredObject.GetComponentInChildren<StageButton>();
			StageDesc stageDesc = stageButton.StageDesc;
			if (Singleton<GameProgress>.HasInstance())
			{
				// Highlight the stage if it is the last played stage.
				if (stageDesc.name == Singleton<GameProgress>.Instance.LastStageName)
				{
					Singleton<CampaignMapPanel>.Instance.HighlightStage(stageButton);
				}
				
				// Unlock the next stage if it's a new stage.
				if (stageDesc.name == Singleton<GameProgress>.Instance.StageToRevealName)
				{
					Singleton<CampaignMapPanel>.Instance.ToggleUnlockEffect(stageButton, true);
					// Clearing the reveal name and marking progress dirty keeps the unlock effect
					// from playing again on later recenters.
					Singleton<GameProgress>.Instance.StageToRevealName = null;
					Singleton<GameProgress>.Instance.SetDirty();
				}
				else
				{
					// Stop the unlock effect.
					Singleton<CampaignMapPanel>.Instance.ToggleUnlockEffect(stageButton, false);
				}
			}
		}
	}
}

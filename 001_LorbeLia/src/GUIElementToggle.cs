/*
 * Shows or hides a content object and a highlight sprite for one GUI element id, according to the
 * tutorial panel's visibility state. It listens to TutorialPanel's static visibility event from
 * Start until OnDestroy. On each enable it reads the current visibility directly, but that path
 * only sets the content and leaves the highlight alone.
 */
using UnityEngine;

public class GUIElementToggle : MonoBehaviour
{
	[SerializeField] private GUIElementId guiElementId;

	[SerializeField] private GameObject content;

	[SerializeField] private UISprite highlight;
	
	private GUIElementVisibility current;
	
	public void Start()
	{
		TutorialPanel.GUIElementVisibilityChangedEvent += OnGUIElementVisibilityChanged;
	}

	public void OnDestroy()
	{
		TutorialPanel.GUIElementVisibilityChangedEvent -= OnGUIElementVisibilityChanged;
	}

	public void OnEnable()
	{
		UpdateLayout();
	}

	private void OnGUIElementVisibilityChanged(GUIElementId changedGUIElementId, GUIElementVisibility visibility)
	{
		// The event is raised for every element id, so any id other than this toggle's is ignored.
		if (guiElementId != changedGUIElementId)
			return;

		current = visibility;
		// Content shows for every visibility except Hidden, so Highlighted also shows it; when
		// content is missing the method logs and returns without touching the highlight.
		if (content != null)
			NGUITools.SetActive(content, !(current == GUIElementVisibility.Hidden));
		else
		{
			Log.Warn("GUI", ErrorCode.ContentNotFound, "Content not found for GUIElementId " + guiElementId + ".", "content", this);
			return;
		}

		if (highlight != null)
			NGUITools.SetActive(highlight.gameObject, current == GUIElementVisibility.Highlighted);
		else
			Log.Warn("GUI", ErrorCode.ContentNotFound, "Highlight not found for GUIElementId " + guiElementId + ".", "highlight", this);
	}

	private void UpdateLayout()
	{
		// Without a TutorialPanel instance, the current layout is left unchanged.
		if (!Singleton<TutorialPanel>.HasInstance())
			return;
		var visible = TutorialPanel.IsGUIElementVisible(guiElementId);

		if (content == null)
		{
			Log.ErrorNullRef("GUI", "content", this);
			return;
		}
		NGUITools.SetActive(content, visible);
	}
}

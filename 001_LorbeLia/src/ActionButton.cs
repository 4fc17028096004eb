/*
 * Shows or hides an action icon by sprite name: a non-empty name sets the sprite and activates the
 * icon's object, while an empty or null name hides it.
 */
using UnityEngine;

public class ActionButton : MonoBehaviour
{
	[SerializeField]
    UISprite actionIcon;

	GameObject cachedActionGameObject;
	bool started;

	public void Reset()
    {
        if (actionIcon == null)
        {
            actionIcon = GetComponent<UISprite>();
        }
    }

    protected virtual void Start()
    {
		if(!started)
        {
			cachedActionGameObject = actionIcon.gameObject;
            started = true;
		}
    }

    protected void SetActionIconSpriteName(string spriteName)
    {
		// Subclasses may call this before Unity runs Start, so Start is invoked first to cache the
		// icon's object; the started flag keeps that to a single run.
		if(!started)
        {
			Start ();
		}

		if(actionIcon != null)
        {
            if (!string.IsNullOrEmpty(spriteName))
            {
                actionIcon.spriteName = spriteName;
				cachedActionGameObject.SetActive(true);
			}
            else
            {
				cachedActionGameObject.SetActive(false);
			}
		}
        else
        {
			Log.Error("GUI", ErrorCode.NotFound, "Action icon not found.", "actionIcon", null);
		}
	}
}

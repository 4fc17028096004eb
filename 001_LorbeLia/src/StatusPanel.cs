/*
 * Sizes this panel from the layout's icon size each time the layout reports a change.
 */
using LorbeLia;
using UnityEngine;

public class StatusPanel : MonoBehaviour
{
	void Start()
	{
        // Layout resizes reach this panel only through the event; OnDestroy unsubscribes.
        Singleton<Layout>.Instance.LayoutChanged += UpdateLayout;
	}

	void OnDestroy()
	{
		if (Singleton<Layout>.HasInstance())
			Singleton<Layout>.Instance.LayoutChanged -= UpdateLayout;
	}

    void UpdateLayout()
    {
        var size = Singleton<Layout>.Instance.IconSize;
        // An icon size of 100 gives scale 1, and a size of 80 gives scale 0.8 and moves the parent
        // down by 40.
        var scale = size / 100f;

        gameObject.transform.parent.transform.localPosition = new Vector3(0, -size * 0.5f, 0);
        gameObject.transform.localScale = new Vector3(scale, scale, 1);
    }
}

/*
 * Scales a GameObject so its NGUI widget bounds span the given fractions of the screen, either per
 * axis or uniformly.
 */
using UnityEngine;

public class ScaleUtil {
	public static void ScaleRelativeToScreen(GameObject gameObject, float relativeHeight, float relativeWidth, bool stretch = false) {
		float screenHeight = Screen.height * relativeHeight;
		float screenWidth = Screen.width * relativeWidth;

		Vector3 extents = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform).extents;

		// Zero-sized bounds leave the scale unchanged and avoid division by zero.
		if (extents.x != 0 && extents.y != 0) {
			float scaleRatioWidth = screenWidth / (extents.x * 2f);
			float scaleRatioHeight = screenHeight / (extents.y * 2f);

			if (stretch) {
				gameObject.transform.localScale = new Vector3(scaleRatioWidth, scaleRatioHeight, 1f);
			} else {
				// With ratios 2 and 3, both axes get 2, so the widget fits inside the target area.
				float minScale = Mathf.Min(scaleRatioWidth, scaleRatioHeight);
				gameObject.transform.localScale = new Vector3(minScale, minScale, 1f);
			}

		}
	}
}

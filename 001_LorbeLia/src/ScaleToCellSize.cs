/*
 * On enable, scales this object in x and y by the layout's icon size divided by 100, so an icon
 * size of 50 gives 0.5.
 */
using UnityEngine;

public class ScaleToCellSize : MonoBehaviour
{
	public void OnEnable()
	{
		if (Singleton<Layout>.HasInstance())
		{
			float iconSize = Singleton<Layout>.Instance.IconSize;
			float scale = iconSize / 100f;
			base.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}
}

/*
 * A singleton that compares the screen size with the last one seen every frame and raises
 * SizeChanged with the new width and height when either differs. Because the stored size starts at
 * zero, the first frame also reports.
 */
using System;
using UnityEngine;

public class ScreenSize : Singleton<ScreenSize>
{
	private Vector2 size;

	public event Action<Vector2> SizeChanged;

	protected void Update()
	{
		if ((int)this.size.x != Screen.width || (int)this.size.y != Screen.height)
		{
			this.size = new Vector2((float)Screen.width, (float)Screen.height);
			if (this.SizeChanged != null)
			{
				this.SizeChanged(this.size);
			}
		}
	}
}

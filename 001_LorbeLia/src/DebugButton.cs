/*
 * Toggles the debug button between visible and hidden, disabling clicks and zeroing the alpha of
 * both the sprite and the label when hidden.
 */
using UnityEngine;

public class DebugButton : Singleton<DebugButton>
{
	public UISprite DebugButtonSprite;
	public UILabel DebugButtonLabel;

	[SerializeField] private UIButton button;

	private bool visible = true;

	public void ToggleVisible()
	{
		visible = !visible;
		float alpha = visible ? 1.0f : 0.0f;
		button.enabled = visible;
		DebugButtonSprite.alpha = alpha;
		DebugButtonLabel.alpha = alpha;
	}
}

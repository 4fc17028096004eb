/// <summary>
/// How a tutorial shows a level screen element.
/// </summary>
public enum GUIElementVisibility
{
	Visible,
	Hidden,
	Highlighted
}

/// <summary>
/// Where a cutscene page places its dialog.
/// </summary>
public enum CutsceneDescDialogType
{
	Left,
	Right,
	TopLeft
}

// Stand-in for the UI library: a progress bar that the player drags.
public class UISlider : UIProgressBar
{
}

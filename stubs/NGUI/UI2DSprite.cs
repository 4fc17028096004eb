// Stand-in for the UI library: a widget that shows an engine sprite; draws nothing.
public class UI2DSprite : UIWidget
{
}

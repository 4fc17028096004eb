// Stand-in for the UI library: the size and padding of one sprite of an atlas.
using System;

[Serializable]
public class UISpriteData
{
	public string name;
	public int width;
	public int height;
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
}

// Stand-in for the engine's "platform specific assets" sample (Platforms.platform): this machine is a desktop.
public static class Platforms
{
	public static Platform platform
	{
		get { return Platform.Desktop; }
	}
}

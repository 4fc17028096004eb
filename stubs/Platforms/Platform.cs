// Stand-in for the engine's "platform specific assets" sample's platform list.
public enum Platform
{
	Desktop,
	iPhone
}

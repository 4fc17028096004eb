namespace LorbeLia
{
	/// <summary>
	/// The world a stage is set in; the value indexes per-environment lists (sounds, tile prefabs,
	/// season frames).
	/// </summary>
	public enum Environment
	{
		Forest,
		Marshland,
		Mountain,
		Valhalla,
		Meadow
	}
}

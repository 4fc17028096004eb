/// <summary>
/// Serializable description holding four Audio-marked item names, one per named ground.
/// </summary>
[System.Serializable]
public class FootstepDesc : Desc
{
	[Audio] public string Forest;
	[Audio] public string Marshland;
	[Audio] public string Mountain;
	[Audio] public string Valhalla;
}

// Stand-in for the Prime31 Play Game Services plugin's player record.
public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

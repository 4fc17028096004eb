// Stand-in for the Prime31 Game Center plugin's player record.
public class GameCenterPlayer
{
	public string playerId;
	public string alias;
}

/// <summary>
/// A player of the game server with the ids of every network it is linked to.
/// </summary>
public interface IGameUser
{
	string Id { get; }

	bool IsMe { get; }

	string FacebookId { get; }

	string GameCenterId { get; }

	string TwitterId { get; }

	string GoogleId { get; }

	string AmazonId { get; }

	string WindowsId { get; }

	string LastSinglePlayerStageName { get; }
}

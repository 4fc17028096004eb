/// <summary>
/// A user of one network or of the game server: an id and a display name.
/// </summary>
public interface IUser
{
	string Id { get; set; }

	string Name { get; set; }
}

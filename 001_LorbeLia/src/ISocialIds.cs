/// <summary>
/// The ids by which a server record is matched to a user.
/// </summary>
public interface ISocialIds
{
	string PlayerId { get; }

	string FacebookId { get; }

	string TwitterId { get; }

	string GameCenterId { get; }
}

/// <summary>
/// Where a level objective stands.
/// </summary>
public enum ObjectiveState
{
	None,
	Pending,
	Success,
	Failure
}

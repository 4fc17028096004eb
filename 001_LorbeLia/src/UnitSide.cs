/// <summary>
/// Which army a unit fights for; None matches either side.
/// </summary>
public enum UnitSide
{
	None,
	Trolls,
	Vikings
}

/// <summary>
/// Prices hurrying a timer in seconds by linear interpolation between fixed points: 60 s costs 1, 1
/// h costs 20, 1 day costs 260 and 1 week costs 1000, and the last slope continues beyond a week.
/// </summary>
public class GemCost
{
	private const int SecondsPerMinute = 60;
	private const int SecondsPerHour = 60 * SecondsPerMinute;
	private const int SecondsPerDay = 24 * SecondsPerHour;
	private const int SecondsPerWeek = 7 * SecondsPerDay;

	private const int GemsPerMinute = 1;
	private const int GemsPerHour = 20;
	private const int GemsPerDay = 260;
	private const int GemsPerWeek = 1000;

	public static int HurryCostInGems(int seconds)
	{
		if (seconds == 0)
			return 0;

		if (seconds <= SecondsPerMinute)
			return GemsPerMinute;

		if (seconds <= SecondsPerHour)
			return 19 * (seconds - SecondsPerMinute) / 3540 + 1;
        
		if (seconds <= SecondsPerDay)
			return 240 * (seconds - SecondsPerHour) / (SecondsPerDay - SecondsPerHour) + GemsPerHour;

		return 740 * (seconds - SecondsPerDay) / (SecondsPerWeek - SecondsPerDay) + GemsPerDay;
	}
}

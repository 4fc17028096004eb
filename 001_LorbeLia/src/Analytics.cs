/*
 * Static facade for analytics: each method passes its arguments unchanged to the matching
 * FlurryService call and adds no logic of its own. LogEvent takes up to six name/value pairs,
 * LogTimedEvent up to two and LogEndTimedEvent up to four. A timed event is opened with
 * LogTimedEvent and closed with LogEndTimedEvent under the same event name.
 */
using TrollsModel;

public static class Analytics
{
	private const string AnalyticsKey = "Analytics";

	#region Using Flurry's API Key.
	/// <summary>
	/// Sends a one-off event with no parameters.
	/// </summary>
	public static void LogEvent(string eventName)
	{ 
		FlurryService.LogEvent(eventName);
	}

	/// <summary>
	/// Starts a timed event that stays open until LogEndTimedEvent is called with the same name.
	/// </summary>
	public static void LogTimedEvent(string eventName)
	{
		FlurryService.LogTimedEvent(eventName);
	}

	/// <summary>
	/// Arguments pair by position: parameterN is the key and valueN its value, and each longer
	/// overload adds one more pair.
	/// </summary>
	public static void LogEvent(string eventName, string parameter0, string value0)
	{
		FlurryService.LogEvent(eventName, parameter0, value0);
	}

	public static void LogEvent(string eventName, string parameter0, string value0, string parameter1, string value1)
	{
		FlurryService.LogEvent(eventName, parameter0, value0, parameter1, value1);
	}
	
	public static void LogEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2)
	{
		FlurryService.LogEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2);
	}

	public static void LogEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2, string parameter3, string value3)
	{
		FlurryService.LogEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2, parameter3, value3);
	}

	public static void LogEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2, string parameter3, string value3, string parameter4, string value4)
	{
		FlurryService.LogEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2, parameter3, value3, parameter4, value4);
	}

	public static void LogEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2, string parameter3, string value3, string parameter4, string value4, string parameter5, string value5)
	{
		FlurryService.LogEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2, parameter3, value3, parameter4, value4, parameter5, value5);
	}
	
	public static void LogTimedEvent(string eventName, string parameter0, string value0)
	{
		FlurryService.LogTimedEvent(eventName, parameter0, value0);
	}
	
	public static void LogTimedEvent(string eventName, string parameter0, string value0, string parameter1, string value1)
	{
		FlurryService.LogTimedEvent(eventName, parameter0, value0, parameter1, value1);
	}

	/// <summary>
	/// Closes the timed event opened under eventName; the overloads with pairs attach parameters as
	/// it ends.
	/// </summary>
	public static void LogEndTimedEvent(string eventName)
	{
		FlurryService.EndTimedEvent(eventName);
	}

	public static void LogEndTimedEvent(string eventName, string parameter0, string value0)
	{
		FlurryService.EndTimedEvent(eventName, parameter0, value0);
	}

	public static void LogEndTimedEvent(string eventName, string parameter0, string value0, string parameter1, string value1)
	{
		FlurryService.EndTimedEvent(eventName, parameter0, value0, parameter1, value1);
	}

	public static void LogEndTimedEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2)
	{
		FlurryService.EndTimedEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2);
	}

	public static void LogEndTimedEvent(string eventName, string parameter0, string value0, string parameter1, string value1, string parameter2, string value2, string parameter3, string value3)
	{
		FlurryService.EndTimedEvent(eventName, parameter0, value0, parameter1, value1, parameter2, value2, parameter3, value3);
	}
	#endregion

	public const string ShopRevenueId = "YOUR_SHOP_REVENUE_ID";
}

// Stand-in for the AppsFlyer attribution SDK: holds what the game sets and tracks; there is no attribution data to report.
public static class AppsFlyer
{
	public static string DevKey { get; private set; }
	public static string ConversionDataObject { get; private set; }
	public static string ConversionDataMethod { get; private set; }
	public static int AppLaunchesTracked { get; private set; }
	public static bool IsDebug { get; private set; }
	public static bool IsSandbox { get; private set; }
	public static string CustomerUserId { get; private set; }

	public static void setAppsFlyerKey(string key)
	{
		DevKey = key;
	}

	public static void loadConversionData(string callbackObject, string callbackMethod)
	{
		ConversionDataObject = callbackObject;
		ConversionDataMethod = callbackMethod;
	}

	/// <summary>No install was attributed, so no conversion data is sent.</summary>
	public static void getConversionData()
	{
	}

	public static void trackAppLaunch()
	{
		AppLaunchesTracked++;
	}

	public static void setIsDebug(bool isDebug)
	{
		IsDebug = isDebug;
	}

	public static void setIsSandbox(bool isSandbox)
	{
		IsSandbox = isSandbox;
	}

	public static void setCustomerUserID(string id)
	{
		CustomerUserId = id;
	}
}

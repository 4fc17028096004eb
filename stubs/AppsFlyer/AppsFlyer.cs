// Stand-in for the AppsFlyer attribution SDK: takes what the game sets and tracks; there is no attribution data to report.
public static class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void loadConversionData(string callbackObject, string callbackMethod)
	{
	}

	/// <summary>No install was attributed, so no conversion data is sent.</summary>
	public static void getConversionData()
	{
	}

	public static void trackAppLaunch()
	{
	}

	public static void setIsDebug(bool isDebug)
	{
	}

	public static void setIsSandbox(bool isSandbox)
	{
	}

	public static void setCustomerUserID(string id)
	{
	}
}

// Stand-in for the Prime31 Facebook Android plugin's event manager.
using System;
using Prime31;

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;

	internal static void FireLoginFailed(P31Error error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}
}
